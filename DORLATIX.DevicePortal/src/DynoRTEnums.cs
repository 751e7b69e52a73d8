namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// Identifies a feature of DynoRT that can be turned on or off.
    /// </summary>
    public enum DynoFeature
    {
        /// <summary>
        /// DynoRT's gear ratio feature.
        /// </summary>
        GearRatio = 0x0010,

        /// <summary>
        /// DynoRT's software RPM feature.
        /// </summary>
        SoftwareRpm = 0x0011,
    }

    /// <summary>
    /// The drum brake states.
    /// </summary>
    public enum BrakeState
    {
        /// <summary>
        /// The state is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The brake is off.
        /// </summary>
        Off = 0,

        /// <summary>
        /// The brake is on.
        /// </summary>
        On = 1,
    }
}
