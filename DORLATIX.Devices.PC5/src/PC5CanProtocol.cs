using DORLATIX.Devices.Comms.Can;

namespace DORLATIX.Devices.PC5
{
    /// <summary>
    /// Commands of the PC5 family on CAN: the command sits in bits 0 to 10 of the identifier; a
    /// unit's answer has bit 12 set, and also bit 11 when it refuses (NAK).
    /// </summary>
    public static class PC5CanProtocol
    {
        private const int CommandMask = 0x7FF;
        private const int NakBit = 0x800;
        private const int ResponseBit = 0x1000;

        public static void SetCommand(Frame frame, int command)
        {
            frame.ID = (frame.ID & ~CommandMask) | (command & CommandMask);
        }

        public static int GetCommand(Frame frame)
        {
            return frame.ID & CommandMask;
        }

        /// <summary>True for a unit's answer that accepts the request.</summary>
        public static bool GetIsACK(Frame frame)
        {
            return (frame.ID & ResponseBit) != 0 && (frame.ID & NakBit) == 0;
        }
    }
}
