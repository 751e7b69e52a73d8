namespace DORLATIX.Devices.Comms.UsbV3
{
    /// <summary>
    /// Accepts the messages with the key's route and command, i.e. the replies to one request.
    /// </summary>
    public class UsbV3ListenerKey
    {
        public UsbV3ListenerKey(ushort route, short command)
        {
            Route = route;
            Command = command;
        }

        /// <summary>The key for the replies to the request.</summary>
        public UsbV3ListenerKey(UsbV3Message request)
            : this(request.Route, request.Command)
        {
        }

        public ushort Route { get; }

        public short Command { get; }

        public bool Accepts(UsbV3Message message)
        {
            return message.Route == Route && message.Command == Command;
        }
    }
}
