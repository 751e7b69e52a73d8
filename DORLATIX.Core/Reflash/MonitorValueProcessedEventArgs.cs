/*
 * Carries each value OBDMessageProcessor posts to its ValueProcessed handlers, for live and
 * composite monitors alike.
 */
using System;
using DORLATIX.Reflash.definition;

namespace DORLATIX.Reflash
{
    public delegate void MonitorValueProcessedHandler(object sender, MonitorValueProcessedEventArgs e);

    /// <summary>A monitor's value, decoded from a message that came at Timestamp.</summary>
    public class MonitorValueProcessedEventArgs : EventArgs
    {
        public MonitorValueProcessedEventArgs(ChannelMonitor monitor, double value, DateTime timestamp)
        {
            Monitor = monitor;
            Value = value;
            Timestamp = timestamp;
        }

        public ChannelMonitor Monitor { get; }

        /// <summary>
        /// Already scaled, as raw * Factor + Addend, or the sum of a composite's components.
        /// </summary>
        public double Value { get; }

        public DateTime Timestamp { get; }
    }
}
