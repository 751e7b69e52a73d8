// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("Drum Link")]
    public class DrumLinkConfig : Configuration
    {
        /// <summary>Mass of the drum link in lb; 0 when the dyno has no link.</summary>
        public float LinkMass { get; set; }
    }
}
