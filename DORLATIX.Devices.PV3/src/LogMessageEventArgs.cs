using System;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// A line of log text the device sent up.
    /// </summary>
    public class LogMessageEventArgs : EventArgs
    {
        public LogMessageEventArgs(string message, DateTime timestamp)
        {
            Message = message;
            Timestamp = timestamp;
        }

        public string Message { get; }

        public DateTime Timestamp { get; }
    }
}
