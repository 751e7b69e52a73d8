using System.Linq;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A tune that can be exported to a unit's map format: exportData names the units to export for.
    /// </summary>
    public class ExportableMapCollection : MapCollection
    {
        public PVMExportData exportData;

        /// <summary>A copy whose maps and tables are copies; exportData is shared.</summary>
        public ExportableMapCollection Clone()
        {
            var copy = new ExportableMapCollection { exportData = exportData };
            foreach (Map map in this)
            {
                var mapCopy = new Map { Position = map.Position };
                mapCopy.Tables.AddRange(map.Tables.Select(t => (Table2D)t.Clone()));
                copy.Add(mapCopy);
            }
            return copy;
        }
    }
}
