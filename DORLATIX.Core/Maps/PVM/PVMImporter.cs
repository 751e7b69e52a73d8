using System.Linq;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// Turns units' stored maps into a tune: one map per map position holding every unit's tables.
    /// </summary>
    public static class PVMImporter
    {
        public static MapCollection Import(PVMMap pvmMap)
        {
            var maps = new ExportableMapCollection();
            var tables = pvmMap.Devices.SelectMany(d => d.Tables);
            foreach (var position in tables.GroupBy(t => t.Position).OrderBy(g => g.Key))
            {
                var map = new Map();
                foreach (PVMTable table in position)
                {
                    var cylinders = table.Channels.Aggregate(0, (mask, c) => mask | (1 << c));
                    var gears = table.Gears.Aggregate(0, (mask, g) => mask | (1 << (int)g));
                    map.Tables.Add(new Table2D
                    {
                        Type = (TableType)table.TableClass,
                        Channel = (byte)(table.Channel & ~0x07),
                        MapPosition = (MapPosition)table.Position,
                        Cylinders = (Cylinder)cylinders,
                        Gears = (Gear)gears,
                        XAxis = new TableAxis { Channel = table.XAxis.Channel, Values = (float[])table.XAxis.Values.Clone() },
                        YAxis = table.YAxis == null ? null : new TableAxis { Channel = table.YAxis.Channel, Values = (float[])table.YAxis.Values.Clone() },
                        Values = (float[,])table.Values.Clone(),
                    });
                }
                maps.Add(map);
            }
            return maps;
        }
    }
}
