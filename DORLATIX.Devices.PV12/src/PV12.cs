/*
 * Defines the one-byte result codes the firmware reports, each paired through its Description
 * attribute with a message for the user. It also holds nine uint channel identifiers numbered 0 to
 * 8, and a fixed field layout for the device-info reply so the reply can be marshalled to and from
 * raw bytes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace DORLATIX.Devices.PV12
{
    /// <summary>
    /// Result codes reported by the device firmware, each with a message meant for the user.
    /// </summary>
    public enum CommandResult : byte
    {
        /// <summary>
        /// Zero is the only success value, so any nonzero code means the operation failed.
        /// </summary>
        [Description("Success")]
        OK = 0x00,

        [Description("There is not enough space available to write the specified file to this device.")]
        ERR_NO_SPACE = 0x01,

        [Description("There was an OBD protocol error while communicating with the ECU.")]
        ERR_OBD_IO = 0x02,

        [Description("There was a USB error while communicating with the CDX.")]
        ERR_USB_IO = 0x03,

        [Description("This device is married to a different ECU.")]
        ERR_ADULTERY = 0x04,

        [Description("The operation was cancelled by the user.")]
        ERR_USER_CANCEL = 0x05,

        [Description("The target vehicle's battery was too low to safely proceed.")]
        ERR_LOW_BATTERY = 0x06,

        [Description("There was an error within the CDX device's filesystem.")]
        ERR_FILESYSTEM = 0x07,

        [Description("An incorrect argument was sent to the CDX device.")]
        ERR_ARGUMENT = 0x08,

        [Description("The chosen file is of the wrong type for the specified operation.")]
        ERR_FILESYSTEM_FILE_TYPE = 0x09,

        [Description("There was a checksum error between the stock file and the tune file.")]
        ERR_FILESYSTEM_CHKSUM = 0x0A,

        [Description("Missing or malformed tune compatability ID")]
        ERR_FILESYSTEM_TUNE = 0x0B,

        [Description("One of the files required for the current operation has an invalid header.")]
        ERR_FILESYSTEM_HEADER_FORMAT = 0x0C,

        [Description("The tune compatability ID for the tune file does not match the vehicle's tune compatability ID.")]
        ERR_VEHICLE_TUNECOMPAT = 0x0D,

        // PVCX Codes
        [Description("Vehicle and file trying to be flashed does not have the same CHECKSUM compatibility")]
        SW_ERROR_VEHICLE_CHECKSUMCOMPAT = 0x0E,

        [Description("GUID of tune file does not match the GUID of the device")]
        SW_ERROR_GUID_MISMATCH = 0x0F,

        [Description("Error reading the GUID from the device")]
        SW_ERROR_GUID_CANNOT_READ = 0x10,

        [Description("The specified key is not valid")]
        ERR_INVALID_UNLOCK_KEY = 0x11,

        [Description("Cryptographic Error")]
        SW_ERROR_DECRYPT = 0x12,

        [Description("Error writing vehicle pair info to flash")]
        SW_ERROR_PAIR_SAVE = 0x13,

        [Description("Memory write error")]
        SW_ERROR_MEMORY_WRITE = 0x14,

        [Description("Serial number already programmed")]
        SW_ERROR_SERIAL_EXISTS = 0x15,

        [Description("Command not supported")]
        SW_ERROR_COMMAND_NOT_SUPPORTED = 0x16,

        /// <summary>
        /// ERR_UNKNOWN stands apart from the consecutive run 0x00 to 0x16. A byte from 0x17 to 0xFE
        /// can still be cast to this enum, but it matches no named member and has no Description.
        /// </summary>
        [Description("An unknown error occurred.")]
        ERR_UNKNOWN = 0xFF,
    }

    /// <summary>
    /// The values 0 to 8 are consecutive, so a channel number can be cast straight to this enum and
    /// the name read back.
    /// </summary>
    public enum PVCXChannelId : uint
    {
        PacketRxStatus = 0,
        Afr1 = 1,
        Afr2 = 2,
        SensorReady1 = 3,
        SensorReady2 = 4,
        SensorError1 = 5,
        SensorError2 = 6,
        DiagCode1 = 7,
        DiagCode2 = 8,
    }

    /// <summary>
    /// Mirrors the device's byte layout: 6 single bytes, a 16-byte GUID, then two arrays of four
    /// 16-bit version numbers, 38 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct USB_DEVICE_INFO_RESPONSE
    {
        /// <summary>
        /// U1 keeps the command to a single byte whatever its enum's underlying type. The reply
        /// then starts with the echoed command at offset 0 and its result at offset 1.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public PV12Driver.PV12DriverCommand command;
        [MarshalAs(UnmanagedType.U1)]
        public CommandResult result; 

        [MarshalAs(UnmanagedType.U1)]
        public byte appID;
        [MarshalAs(UnmanagedType.U1)]
        public byte hwID;
        [MarshalAs(UnmanagedType.U1)]
        public byte hwVersion;
        /// <summary>
        /// This unused byte still takes up a place, keeping the GUID at offset 6.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public byte reserved;
        /// <summary>
        /// ByValArray stores the 16 bytes inline instead of as a pointer, which is what gives the
        /// struct its fixed 38-byte size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] guid;
        /// <summary>
        /// The version arrays begin at offsets 22 and 30: 6 + 16 = 22, then 22 + 4 × 2 = 30, and 30
        /// + 8 = 38. Each short is read in the host's byte order.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public short[] bootAppVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)] public short[] mainAppVersion;
    }
}
