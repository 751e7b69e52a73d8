using System;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// One whole message from the device: its command, the result it reports, its data and when
    /// its last packet arrived.
    /// </summary>
    public class Pv3Message
    {
        public Pv3Message(PV3USBCommand command, PV3CommandResult result, byte[] data, DateTime timestamp)
        {
            Command = command;
            Result = result;
            Data = data;
            Timestamp = timestamp;
        }

        public PV3USBCommand Command { get; }

        public PV3CommandResult Result { get; }

        public byte[] Data { get; }

        public DateTime Timestamp { get; }
    }
}
