namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A stored table's class (what it holds), as the unit numbers it in the table header.
    /// </summary>
    public enum TableClass : byte
    {
        TableFuelAdjustType = 1,
        TableFuelAdjustSecondaryType = 2,
        TableIgnitionAdjustType = 3,
        TableTargetAFRType = 4,
        /// <summary>The secondary fuel table as an SFM holds it; never stored in a header.</summary>
        TableFuelAdjustSecondaryType2 = 0x82,
    }
}
