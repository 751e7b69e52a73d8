// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("RPM")]
    public class RPMConfig : Configuration
    {
        /// <summary>The inductive pickup's filter setting (see InductiveFilterConfiguration).</summary>
        public byte InductiveFilter { get; set; }
    }
}
