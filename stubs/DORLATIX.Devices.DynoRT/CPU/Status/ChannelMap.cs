// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Status
{
    /// <summary>
    /// Channel numbers of the dyno CPU unit's status values.
    /// </summary>
    public enum ChannelMap : uint
    {
        ENGINE_SPEED_ID = 0x0020,
        GEAR_RATIO_ID = 0x0021,
        /// <summary>Load control state: 1 while load is on.</summary>
        DYNO_STATE_3_BF_ID = 0x7505,
    }
}
