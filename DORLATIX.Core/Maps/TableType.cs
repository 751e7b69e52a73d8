namespace DORLATIX.Maps
{
    /// <summary>
    /// What a table holds (fuel, ignition, target AFR...): the unit's table class code.
    /// </summary>
    public enum TableType : byte
    {
        /// <summary>The main (primary injector) fuel table; numbered as PVM.TableClass.</summary>
        FuelMain = 1,
        /// <summary>The secondary injectors' fuel table.</summary>
        FuelSecondary = 2,
        /// <summary>A target air/fuel ratio table of a wideband channel.</summary>
        FuelChannel = 4,
    }
}
