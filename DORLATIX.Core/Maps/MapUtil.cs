using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Maps
{
    /// <summary>Helpers for the tables of a map.</summary>
    public static class MapUtil
    {
        /// <summary>The fuel tables among the tables (main, secondary and target AFR tables).</summary>
        public static IEnumerable<Table> getFuelTables(IEnumerable<Table> tables)
        {
            return tables.Where(t => t.Type == TableType.FuelMain || t.Type == TableType.FuelSecondary || t.Type == TableType.FuelChannel);
        }
    }
}
