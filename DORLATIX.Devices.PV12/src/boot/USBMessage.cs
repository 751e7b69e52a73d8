/*
 * Frames bootloader commands as HID reports: byte 0 is report ID 1, byte 1 the command, byte 2 the
 * payload length, then the payload. MaxSize 61 is what fits after the three header bytes in a
 * 64-byte report.
 */
using DORLATIX.Utils;
using System;

namespace DORLATIX.Devices.PV12.boot
{
    public class USBMessage
    {
        public const int MaxSize = 61;

        public DeviceCommand Command { get; set; }
        public byte[] Data { get; set; }
        public int Size { get { return (Data != null) ? Data.Length : 0; } }

        public USBMessage() {}
        public USBMessage(DeviceCommand command)
        {
            Command = command;
        }
        public USBMessage(uint size)
        {
            Data = new byte[size];
        }
        public USBMessage(DeviceCommand command, uint size)
        {
            Command = command;
            Data = new byte[size];
        }

        /// <summary>
        /// Always 64 bytes long; Data longer than 61 bytes does not fit, and BlockCopy throws.
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] tmp = new byte[64];
            tmp[0] = 0x1; // standard report number
            tmp[1] = (byte)Command;
            tmp[2] = (byte)Size;
            if (Size > 0)
                Buffer.BlockCopy(Data, 0, tmp, 3, Data.Length);
            return tmp;
        }

        public byte[] ToBytes(int len)
        {
            byte[] tmp = new byte[len];
            tmp[0] = 0x1; // standard report number
            tmp[1] = (byte)Command;
            tmp[2] = (byte)Size;
            // Copies as much of Data as fits after the three header bytes.
            if(Size > 0)
                Buffer.BlockCopy(Data, 0, tmp, 3, Math.Min(Data.Length, len - 3));
            return tmp;
        }

        /// <summary>
        /// Parses a received report. A length of 0 or above 61 leaves Data null and Size 0, and the
        /// command byte is not checked against the enum. Example: 01 08 01 00 gives EraseMemory
        /// with Data {0x00}.
        /// </summary>
        public static USBMessage FromBytes(byte[] buf)
        {
            USBMessage tmp = new USBMessage();
            tmp.Command = (DeviceCommand)buf[1];
            byte size = buf[2];
            if (size > 0 && size <= MaxSize)
            {
                tmp.Data = new byte[size];
                Buffer.BlockCopy(buf, 3, tmp.Data, 0, size);
            }
            return tmp;
        }
    }
}
