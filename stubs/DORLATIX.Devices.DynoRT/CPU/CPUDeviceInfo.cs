// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// What the dyno CPU unit reports about itself.
    /// </summary>
    public class CPUDeviceInfo : DeviceInfo
    {
    }
}
