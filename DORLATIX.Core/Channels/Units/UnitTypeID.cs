namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// Unit groups by the numbers a UnitID's GenericType carries (the same numbers as UnitType).
    /// </summary>
    public enum UnitTypeID : byte
    {
        AirFuelRatio = UnitType.AirFuelRatio,
    }
}
