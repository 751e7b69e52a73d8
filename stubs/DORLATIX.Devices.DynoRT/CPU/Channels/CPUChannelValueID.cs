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
        /// <summary>Roller speed, power, force and torque; Star/Port are the two sides of a drum pair.</summary>
        RollerSpeed = 0x0011,
        CorruptDrumPower = 0x0020, CorruptDrumPowerStar = 0x0021, CorruptDrumPowerPort = 0x0022,
        RollerForce = 0x0030, RollerForceStar = 0x0031, RollerForcePort = 0x0032,
        DrumTorqueStar = 0x0041, DrumTorquePort = 0x0042,
        /// <summary>Brake duty set for each side of the low- and high-speed drum.</summary>
        DSetStarboardDrumBrakeDuty = 0x0051, DSetPortDrumBrakeDuty = 0x0052,
        DSetStarboardHighSpeedDrumBrakeDuty = 0x0053, DSetPortHighSpeedDrumBrakeDuty = 0x0054,
        /// <summary>The unit's analog inputs.</summary>
        Analog1 = 0x0061, Analog2 = 0x0062, Analog3 = 0x0063, Analog4 = 0x0064,
    }
}
