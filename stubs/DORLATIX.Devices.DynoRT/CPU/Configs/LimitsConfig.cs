// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("Limits Configuration")]
    public class LimitsConfig : Configuration
    {
        /// <summary>Speed limit in mph; 0 means not set.</summary>
        public float MaxSpeed { get; set; }
        /// <summary>Speed limit in mph while the drums are linked; 0 means not set.</summary>
        public float MaxSpeedLinked { get; set; }
    }
}
