// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    /// <summary>
    /// How a drum's speed pickup detects its events.
    /// </summary>
    public enum PickupDetection
    {
    }
}
