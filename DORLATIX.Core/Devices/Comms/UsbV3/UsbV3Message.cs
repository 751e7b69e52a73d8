using System;

namespace DORLATIX.Devices.Comms.UsbV3
{
    /// <summary>
    /// A message of the version 3 USB protocol: a route (chosen by the sender, echoed in the
    /// reply), a command and its data. On the link it is the route (2 bytes), the command (2), the
    /// data length (2) and the data, little-endian.
    /// </summary>
    public class UsbV3Message
    {
        private const int HeaderSize = 6;
        private static readonly Random random = new Random();

        public UsbV3Message()
            : this(0)
        {
        }

        public UsbV3Message(int dataLength)
        {
            Data = new byte[dataLength];
        }

        public ushort Route { get; set; }

        public short Command { get; set; }

        public byte[] Data { get; set; }

        public int DataLength => Data.Length;

        /// <summary>When the message was received.</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>A route for a new request, never 0.</summary>
        public static ushort RandomRoute()
        {
            lock (random)
                return (ushort)random.Next(1, ushort.MaxValue + 1);
        }

        public byte[] ToBytes()
        {
            var bytes = new byte[HeaderSize + Data.Length];
            BitConverter.GetBytes(Route).CopyTo(bytes, 0);
            BitConverter.GetBytes(Command).CopyTo(bytes, 2);
            BitConverter.GetBytes((ushort)Data.Length).CopyTo(bytes, 4);
            Data.CopyTo(bytes, HeaderSize);
            return bytes;
        }

        /// <summary>The message in the bytes, or null if they are not a whole message.</summary>
        public static UsbV3Message FromBytes(byte[] bytes)
        {
            if (bytes.Length < HeaderSize || bytes.Length < HeaderSize + BitConverter.ToUInt16(bytes, 4))
                return null;
            var message = new UsbV3Message(BitConverter.ToUInt16(bytes, 4))
            {
                Route = BitConverter.ToUInt16(bytes, 0),
                Command = BitConverter.ToInt16(bytes, 2),
            };
            Array.Copy(bytes, HeaderSize, message.Data, 0, message.Data.Length);
            return message;
        }
    }
}
