namespace DORLATIX.Maps
{
    /// <summary>
    /// What a table holds (fuel, ignition, target AFR...): the unit's table class code.
    /// </summary>
    public enum TableType : byte
    {
    }
}
