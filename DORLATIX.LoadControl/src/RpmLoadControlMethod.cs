namespace DORLATIX.LoadControl
{
    /// <summary>
    /// How an RPM set point is held: by the dyno's own RPM control, or as a drum speed through a
    /// fixed or a measured (dynamic) gear ratio.
    /// </summary>
    public enum RpmLoadControlMethod
    {
        DynoRpm,
        FixedGearRatio,
        DynamicGearRatio,
    }
}
