// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System.ComponentModel;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    [DisplayName("Drum 1")]
    public class Drum1Config : DrumConfig
    {
    }
}
