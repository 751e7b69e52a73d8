/*
 * Converts the device maps of a PVMMap into a tune. Tables from all units are pooled and grouped
 * by map position in ascending order. Each table becomes a Table2D, with its channel code,
 * cylinder mask and gear mask converted back from stored form. The overload that takes vehicle
 * information runs the plain import first, then reads the vehicle's modules, cylinders and gears
 * from the result.
 */
using System.Linq;
using DORLATIX.Maps.Importers;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// Turns units' stored maps into a tune: one map per map position holding every unit's tables.
    /// </summary>
    public static class PVMImporter
    {
        public static MapCollection Import(PVMMap pvmMap)
        {
            var maps = new ExportableMapCollection { mapLocked = pvmMap.Devices.Any(d => d.mapLocked) };
            var tables = pvmMap.Devices.SelectMany(d => d.Tables);
            foreach (var position in tables.GroupBy(t => t.Position).OrderBy(g => g.Key))
            {
                var map = new Map { Position = position.Key };
                foreach (PVMTable table in position)
                {
                    // Each channel index in Channels sets that bit: channels 0 and 2 give mask
                    // 0b101.
                    var cylinders = table.Channels.Aggregate(0, (mask, c) => mask | (1 << c));
                    // Stored flag bit n is gear n+1, but Gear bit g is gear g, so each flag moves
                    // up one bit: stored 0b11 (gears 1 and 2) becomes 0b110, which the exporter
                    // shifts back down.
                    var gears = table.Gears.Aggregate(0, (mask, g) => mask | ((int)g << 1));
                    // Subtracting the channel index keeps the code of channel 0: 0xD6 minus 2
                    // gives 0xD4.
                    map.Tables.Add(new Table2D
                    {
                        Type = (TableType)table.TableClass,
                        Channel = (byte)(table.Channel - PVMTable.GetDeviceChannelIndex(table.Channel)),
                        MapPosition = (MapPosition)table.Position,
                        Cylinders = (Cylinder)cylinders,
                        Gears = (Gear)gears,
                        XAxis = new TableAxis { Channel = (AxisChannel)table.XAxis.Channel, Values = (float[])table.XAxis.Values.Clone() },
                        YAxis = table.YAxis == null ? null : new TableAxis { Channel = (AxisChannel)table.YAxis.Channel, Values = (float[])table.YAxis.Values.Clone() },
                        Values = (float[,])table.Values.Clone(),
                    });
                }
                maps.Add(map);
            }
            return maps;
        }

        /// <summary>
        /// As Import, also telling what the tune's vehicle has: the cylinders and gears its tables
        /// cover and whether an SFM or ignition module holds tables.
        /// </summary>
        public static MapCollection Import(PVMMap pvmMap, ref VehicleInformation vehicleInformation)
        {
            MapCollection maps = Import(pvmMap);
            // A null reference gets a new VehicleInformation, which the caller receives through
            // ref.
            if (vehicleInformation == null)
                vehicleInformation = new VehicleInformation();
            vehicleInformation.HasSFM = pvmMap.Devices.Any(d => d.Type == PVMDeviceType.SFM && d.Tables.Count > 0);
            vehicleInformation.HasIM5 = pvmMap.Devices.Any(d => d.Type == PVMDeviceType.IGNITION && d.Tables.Count > 0);
            // Cylinders and gears are ORed over all tables, so the vehicle gets the union of what
            // any table covers.
            foreach (Table2D table in maps.SelectMany(m => m.Tables).OfType<Table2D>())
            {
                vehicleInformation.Cylinders |= table.Cylinders;
                vehicleInformation.Gears |= table.Gears;
            }
            return maps;
        }

        /// <summary>What a stored table class holds, as a tune table's type.</summary>
        public static TableType ImportTableChannel(TableClass tableClass)
        {
            // The SFM's class 0x82 becomes FuelSecondary; every other class is cast by its number.
            return tableClass == TableClass.TableFuelAdjustSecondaryType2 ? TableType.FuelSecondary : (TableType)tableClass;
        }
    }
}
