// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Channels
{
    /// <summary>
    /// Channel numbers of the dyno CPU unit's live values.
    /// </summary>
    public enum CPUChannelValueID : uint
    {
        DrumRPM = 0x0010,
        BrakeState = 0x7502,
        ShopAirState = 0x7503,
        EStopState = 0x7504,
        LimitsLeftStatus = 0x7510,
        LimitsRightStatus = 0x7511,
        /// <summary>Link status of drum pair 0; pair 1 is two numbers on.</summary>
        Linx0 = 0x7520,
        Linx1 = Linx0 + 2,
    }
}
