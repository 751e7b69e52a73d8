using System;
using System.IO;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// Puts one device message together from its USB packets. A packet is command, result, index
    /// byte, data. A message too long for one packet starts with a header packet (command, 0xF0,
    /// packet count as one byte, or as four bytes little-endian); its packets then carry an index
    /// of the same width. MessageReceived is raised once the message is whole.
    /// </summary>
    public class ResponseBuilder
    {
        public enum ResponseDecoderState
        {
            Pack,
            Completed,
            Err
        }

        /// <summary>A message whose next packet is this late is given up.</summary>
        private static readonly TimeSpan PacketTimeout = TimeSpan.FromSeconds(5);
        private const byte MultiPacketHeader = (byte)PV3CommandResult.PREPARE_TO_SEND;

        private readonly MemoryStream data = new MemoryStream();
        private bool started;
        private PV3USBCommand command;
        private int indexSize;
        private uint packets;
        private uint received;
        private DateTime lastPacket = DateTime.UtcNow;

        public event Pv3MessageEventHandler MessageReceived;

        public ResponseDecoderState State { get; private set; } = ResponseDecoderState.Pack;

        public bool IsTimedOut
        {
            get { return State == ResponseDecoderState.Pack && DateTime.UtcNow - lastPacket > PacketTimeout; }
        }

        /// <summary>
        /// Takes the next packet; returns false when it is not this message's next packet.
        /// </summary>
        public bool ProcessMessage(byte[] packet, DateTime timestamp)
        {
            if (State != ResponseDecoderState.Pack)
                return false;
            if (!started)
                return Start(packet, timestamp);
            if (packet.Length < 2 + indexSize || (PV3USBCommand)packet[0] != command)
                return false;
            uint index = indexSize == 1 ? packet[2] : BitConverter.ToUInt32(packet, 2);
            if (index != received)
            {
                State = ResponseDecoderState.Err;
                return true;
            }
            lastPacket = DateTime.UtcNow;
            data.Write(packet, 2 + indexSize, packet.Length - 2 - indexSize);
            if (++received == packets)
                Complete((PV3CommandResult)packet[1], timestamp);
            return true;
        }

        private bool Start(byte[] packet, DateTime timestamp)
        {
            started = true;
            if (packet.Length < 3)
            {
                State = ResponseDecoderState.Err;
                return true;
            }
            command = (PV3USBCommand)packet[0];
            if (packet[1] != MultiPacketHeader)
            {
                data.Write(packet, 3, packet.Length - 3);
                Complete((PV3CommandResult)packet[1], timestamp);
                return true;
            }
            indexSize = packet.Length >= 6 ? 4 : 1;
            packets = indexSize == 1 ? packet[2] : BitConverter.ToUInt32(packet, 2);
            if (packets == 0)
                Complete(PV3CommandResult.OK, timestamp);
            return true;
        }

        private void Complete(PV3CommandResult result, DateTime timestamp)
        {
            State = ResponseDecoderState.Completed;
            MessageReceived?.Invoke(this, new PV3MessageEventArgs(new Pv3Message(command, result, data.ToArray(), timestamp)));
        }
    }
}
