// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("System")]
    public class SystemConfig : Configuration
    {
        public string Model { get; set; }
        public string Location { get; set; }
    }
}
