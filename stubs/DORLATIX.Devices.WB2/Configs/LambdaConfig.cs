// Stands in for the WB2 wideband unit library (DORLATIX.Devices.WB2), which cannot be had here.
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.WB2.Configs
{
    [DisplayName("Lambda Configuration")]
    public class LambdaConfig : Configuration
    {
    }
}
