// Stands in for the DZX WinUSB library (DZX.Devices.USB), which cannot be had here.
using System;

namespace DZX.Devices.USB
{
    /// <summary>
    /// One packet read from a device, with the time it arrived.
    /// </summary>
    public class USBMessage
    {
        public USBMessage(byte[] data, DateTime timestamp)
        {
            Data = data;
            Timestamp = timestamp;
        }

        public byte[] Data { get; }

        public DateTime Timestamp { get; }

        public byte this[int index] => Data[index];
    }
}
