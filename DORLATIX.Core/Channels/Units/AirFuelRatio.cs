namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// The air/fuel ratio unit group.
    /// </summary>
    public static class AirFuelRatio
    {
        /// <summary>The units of the group by their numbers (a UnitID's SpecificType).</summary>
        public enum AFRUnitID : byte
        {
            /// <summary>Air/fuel ratio for gasoline (Unit.AFR.AfrGasoline).</summary>
            AFR = 0,
        }
    }
}
