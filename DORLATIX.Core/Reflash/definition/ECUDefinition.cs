using System.Collections.Generic;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// The definition of one ECU (one tune compatibility): which ECU it is and the live values
    /// (monitors) it can report, by their ID names.
    /// </summary>
    public class ECUDefinition
    {
        public EcuID EcuID { get; set; }

        public string Revision { get; set; }

        /// <summary>The file the definition was read from.</summary>
        public string SourceFilePath { get; set; }

        public Dictionary<string, ChannelMonitor> Monitors { get; } = new Dictionary<string, ChannelMonitor>();
    }
}
