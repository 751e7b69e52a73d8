namespace DORLATIX.Maps
{
    /// <summary>Helpers for single tables.</summary>
    public static class TableUtil
    {
        /// <summary>
        /// An ID name telling what and where a table is: type, map position, cylinders and gears, e.g.
        /// "tbl_FuelChannel_1_C3_G0".
        /// </summary>
        public static string GenerateTableID(Table2D table)
        {
            return string.Format("tbl_{0}_{1}_C{2:X}_G{3:X}", table.Type, (int)table.MapPosition, (int)table.Cylinders, (int)table.Gears);
        }
    }
}
