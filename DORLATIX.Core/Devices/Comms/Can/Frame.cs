using System;

namespace DORLATIX.Devices.Comms.Can
{
    /// <summary>Standard CAN frames carry 11-bit identifiers, extended ones 29-bit.</summary>
    public enum IdentifierSize
    {
        Standard,
        Extended,
    }

    /// <summary>
    /// One CAN frame: identifier, data length (0 to 8) and up to 8 data bytes; Timestamp is when
    /// it was received.
    /// </summary>
    public class Frame
    {
        public Frame(IdentifierSize identifierSize)
        {
            IdentifierSize = identifierSize;
        }

        public IdentifierSize IdentifierSize { get; }

        public int ID { get; set; }

        public byte DLC { get; set; }

        public byte[] Data { get; } = new byte[8];

        public DateTime Timestamp { get; set; }
    }
}
