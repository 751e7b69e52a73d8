using System.Collections.Generic;
using DORLATIX.Channels;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// A live value of an ECU and the channel it is posted on. An OBD live monitor is read from the
    /// ECU's answers for its identifier (IndexAddr) and scaled by its Datatype; a composite monitor
    /// is the sum of its Components.
    /// </summary>
    public class ChannelMonitor
    {
        public ChannelMonitor()
        {
        }

        /// <summary>A monitor of a unit or ECU (e.g. "PC5").</summary>
        public ChannelMonitor(string source)
        {
            Source = source;
        }

        public string Source { get; }

        public string IDName { get; set; }

        public ChannelVisibility Visibility { get; set; }

        public string Name { get; set; }

        public ChannelID Channel { get; set; }

        public MonitorType MonitorType { get; set; }

        /// <summary>The OBD identifier (PID or data identifier) the value is read under.</summary>
        public uint IndexAddr { get; set; }

        public Datatype Datatype { get; set; } = new Datatype();

        public List<ChannelMonitor> Components { get; } = new List<ChannelMonitor>();
    }
}
