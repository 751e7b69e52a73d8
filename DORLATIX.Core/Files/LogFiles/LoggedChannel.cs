using System;
using System.Collections.Generic;

namespace DORLATIX.Files.LogFiles
{
    /// <summary>
    /// One channel's samples as stored in a log file: Times[i] goes with Values[i].
    /// </summary>
    public class LoggedChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<DateTime> Times { get; set; } = new List<DateTime>();
        public List<double> Values { get; set; } = new List<double>();
    }
}
