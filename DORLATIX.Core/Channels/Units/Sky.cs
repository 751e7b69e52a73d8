namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// Unit numbers (a UnitID's SpecificType) under the names the graph uses.
    /// </summary>
    public static class Sky
    {
        public enum UnitSpecificTypeID : byte
        {
            /// <summary>Milliseconds in the time group (Unit.Time.ms).</summary>
            skyTimeUnitMilliseconds = 0,
            /// <summary>Air/fuel ratio and lambda in the air/fuel group.</summary>
            skyAFR = AirToFuelRatioType.eAFR,
            skyLambda = AirToFuelRatioType.eLambda,
        }
    }
}
