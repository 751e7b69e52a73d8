using System;
using System.IO;
using DORLATIX.Channels;
using Newtonsoft.Json;

namespace DORLATIX.Files.LogFiles
{
    /// <summary>
    /// The suite's own log format for dyno runs, written as one JSON document holding the run's
    /// details and channel samples.
    /// </summary>
    public class ProtoLogWrapper : BaseLogfile
    {
        public ProtoLogWrapper(DateTime start)
        {
            StartTime = start;
        }

        public DateTime StartTime { get; }

        public string CreatedByMachineId { get; set; }
        public double AfrUnitStoich { get; set; }
        public string DynoLocation { get; set; }
        public string RpmFilter { get; set; }
        public float RpmGearRatio { get; set; }

        [JsonIgnore]
        public DimensionedQuantity DynoSpeedLimit { get; set; }

        /// <summary>The speed limit as written to the file, e.g. "60 mph"; null when not set.</summary>
        [JsonProperty("DynoSpeedLimit")]
        string DynoSpeedLimitText
        {
            get { return DynoSpeedLimit.IsValid() ? DynoSpeedLimit.Value + " " + DynoSpeedLimit.StorageUnit.Abbreviation : null; }
        }

        protected override void Write(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
