// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("Load Control")]
    public class LoadControlConfig : Configuration
    {
        public byte RetardersPerDrum1 { get; set; }
        public byte RetardersPerDrum2 { get; set; }
    }
}
