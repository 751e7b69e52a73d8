/*
 * Maps a fixed 32-byte device boot block to typed properties and back. DeserializeBinary reads
 * each 4-byte field at its offset and tolerates a short array by defaulting any field the array
 * does not fully reach. SerializeBinary writes the same fields at the same offsets into a new
 * array. The two methods share only the public properties, so serializing after deserializing
 * writes back the same layout. The attributes set how each property is grouped and labelled, and
 * the address properties use Int32HexTypeConverter.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Fixed 0x20-byte block made of eight 4-byte fields. Unlike the other records here, it has no
    /// Size field.
    /// </summary>
    [DisplayName("System Boot Info")]
    [ConfigurationDisplayPath(@"System\Setup")]
    public sealed class SystemBootInfo : BinaryConfiguration
    {
        /// <summary>
        /// SerializeBinary allocates exactly this many bytes, and it equals the end of the last
        /// field that DeserializeBinary reads (0x1C + 4 = 0x20).
        /// </summary>
        public const UInt32 DefaultSize = 0x20;


        [Category("ID")]
        [DisplayName("Board ID")]
        [Description("Identification of the type of device.")]
        public BoardID BoardID { get; set; }


        [Category("Versions")]
        [DisplayName("Hardware Version")]
        [Description("The hardware version of the device.")]
        public Int32 HardwareVersion { get; set; }

        [Category("Versions")]
        [DisplayName("Bootloader Version")]
        [Description("The bootloader firmware version.")]
        public System.Version BootloaderVersion { get; set; }


        [Category("Sizes")]
        [DisplayName("Flash Size")]
        [Description("The size in bytes of the flash memory.")]
        public Int32 FlashSize { get; set; }

        [Category("Sizes")]
        [DisplayName("Fram Size")]
        [Description("The size in bytes of the fram memory.")]
        public Int32 FramSize { get; set; }


        [TypeConverter(typeof(Int32HexTypeConverter))]
        [Category("Addresses")]
        [DisplayName("Configuration Address")]
        [Description("The base address of the configurations of the device.")]
        public Int32 ConfigurationAddress { get; set; }

        [TypeConverter(typeof(Int32HexTypeConverter))]
        [Category("Addresses")]
        [DisplayName("Main App Start Address")]
        [Description("The starting address of the main application firmware.")]
        public Int32 MainAppStartAddress { get; set; }

        [TypeConverter(typeof(Int32HexTypeConverter))]
        [Category("Addresses")]
        [DisplayName("Main App End Address")]
        [Description("The ending address of the main application firmware.")]
        public Int32 MainAppEndAddress { get; set; }

        /// <summary>
        /// The constructor leaves every property at its type default, so BootloaderVersion stays
        /// null until DeserializeBinary or a caller assigns it.
        /// </summary>
        public SystemBootInfo()
        {
        }

        /// <summary>
        /// A null array throws at the first Length check. Bytes past 0x20 are ignored. For example,
        /// a 10-byte array sets BoardID and HardwareVersion, but it is shorter than 0x0C, so the
        /// version becomes 0.0 and every later field is zero.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            // Each field is read only when the block reaches its end. Otherwise it falls back to
            // zero or default.
            this.BoardID = (data.Length >= 0x04) ? (BoardID)BitConverter.ToInt32(data, 0x00) : default(BoardID);
            // BitConverter uses the machine's byte order, and the GetBytes calls in
            // SerializeBinary use that same order, so a round trip on one machine restores the
            // value.
            this.HardwareVersion = (data.Length >= 0x08) ? BitConverter.ToInt32(data, 0x04) : (Int32)0x00000000;
            // The four version bytes are stored lowest-first at 0x08-0x0B, so byte 0x0B is the
            // major part. Example: bytes 04 03 02 01 give version 1.2.3.4.
            this.BootloaderVersion = (data.Length >= 0x0C) ? new Version((Int32)data[0x0B], (Int32)data[0x0A], (Int32)data[0x09], (Int32)data[0x08]) : new Version ();
            this.FlashSize = (data.Length >= 0x10) ? BitConverter.ToInt32(data, 0x0C) : (Int32)0x00000000;
            this.FramSize = (data.Length >= 0x14) ? BitConverter.ToInt32(data, 0x10) : (Int32)0x00000000;
            this.ConfigurationAddress = (data.Length >= 0x18) ? BitConverter.ToInt32(data, 0x14) : (Int32)0x00000000;
            this.MainAppStartAddress = (data.Length >= 0x1C) ? BitConverter.ToInt32(data, 0x18) : (Int32)0x00000000;
            this.MainAppEndAddress = (data.Length >= 0x20) ? BitConverter.ToInt32(data, 0x1C) : (Int32)0x00000000;
        }

        public override Byte[] SerializeBinary()
        {
            // The new array starts zeroed. Each of its 0x20 bytes is then overwritten by exactly
            // one field.
            Byte[] data = new Byte[DefaultSize];

            Int32 offset = 0;

            // BoardID is cast to its underlying Int32 so it takes the same four bytes it was read
            // from at offset 0.
            BitConverter.GetBytes((Int32)this.BoardID).CopyTo(data, offset);
            offset += 0x04;

            BitConverter.GetBytes(this.HardwareVersion).CopyTo(data, offset);
            offset += 0x04;

            // Writes the version bytes back in reverse order to match the layout read above. Build
            // or Revision left undefined (-1) becomes 0xFF when cast to a byte. A null
            // BootloaderVersion throws here.
            data[offset++] = (Byte)this.BootloaderVersion.Revision;
            data[offset++] = (Byte)this.BootloaderVersion.Build;
            data[offset++] = (Byte)this.BootloaderVersion.Minor;
            // Each version part keeps only its low byte. For example, a Major of 256 is written as
            // 0x00 and reads back as 0.
            data[offset++] = (Byte)this.BootloaderVersion.Major;

            BitConverter.GetBytes(this.FlashSize).CopyTo(data, offset);
            offset += 0x04;

            BitConverter.GetBytes(this.FramSize).CopyTo(data, offset);
            offset += 0x04;

            BitConverter.GetBytes(this.ConfigurationAddress).CopyTo(data, offset);
            offset += 0x04;

            BitConverter.GetBytes(this.MainAppStartAddress).CopyTo(data, offset);
            offset += 0x04;

            BitConverter.GetBytes(this.MainAppEndAddress).CopyTo(data, offset);
            // This last step leaves offset at 0x20, equal to DefaultSize, which confirms the eight
            // fields fill the block exactly.
            offset += 0x04;

            return data;
        }
    }
}
