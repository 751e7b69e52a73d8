namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// The group (physical quantity) of a unit; units convert only within their group.
    /// </summary>
    public enum UnitType : byte
    {
        /// <summary>No unit: values pass unconverted.</summary>
        None = 0,
        Speed = 1,
        EngineSpeed = 2,
        Accel = 3,
        Torque = 4,
        Force = 5,
        Time = 6,
        AirFuelRatio = 7,
        Power = 8,
        Temperature = 9,
        Pressure = 10,
        Percent = 11,
        /// <summary>The air/fuel ratio group as the graph names it.</summary>
        skyAFRRatio = AirFuelRatio,
    }
}
