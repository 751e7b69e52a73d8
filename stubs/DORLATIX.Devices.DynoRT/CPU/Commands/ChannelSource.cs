// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using DORLATIX.Devices.DynoRT.CPU.Status;

namespace DORLATIX.Devices.DynoRT.CPU.Commands
{
    /// <summary>
    /// Channel numbers of the unit's channels that load commands refer to.
    /// </summary>
    public enum ChannelSource : uint
    {
        EngineSpeed = ChannelMap.ENGINE_SPEED_ID,
    }
}
