using System;

namespace DORLATIX.Devices.Comms
{
    /// <summary>
    /// Messages a communication received that no exchange was waiting for.
    /// </summary>
    public class MessageReceivedEventArgs<T> : EventArgs
    {
        public MessageReceivedEventArgs(T[] messages)
        {
            Messages = messages;
        }

        public T[] Messages { get; }
    }
}
