using System.Linq;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// Turns a tune into stored maps for the units its exportData names: each of them gets every
    /// table of the tune.
    /// </summary>
    public static class PVMExporter
    {
        public static PVMMap Export(ExportableMapCollection maps)
        {
            if (maps.exportData == null)
                throw new PVMException("The maps have no export data.");
            var result = new PVMMap();
            foreach (PVMExportDevice target in maps.exportData.Devices.Where(d => d != null))
            {
                PVMDevice device = result.Devices.First(d => d.Type == target.Type);
                device.MapType = target.MapType;
                device.WidebandInfo = target.WidebandInformation;
                device.SystemInfo = target.SystemInformation;
                foreach (Table2D table in maps.SelectMany(m => m.Tables))
                    device.Tables.Add(ToTable(table));
            }
            return result;
        }

        private static PVMTable ToTable(Table2D table)
        {
            var result = new PVMTable
            {
                Position = (int)table.MapPosition,
                TableClass = (byte)table.Type,
                Channel = table.Channel,
                Dimension = table.YAxis == null ? TableDimension.X_AXIS_ONLY : TableDimension.X_AXIS_AND_Y_AXIS,
                Values = (float[,])table.Values.Clone(),
                XAxis = new PVMAxis { Channel = (byte)table.XAxis.Channel, Values = (float[])table.XAxis.Values.Clone() },
                YAxis = table.YAxis == null ? null : new PVMAxis { Channel = (byte)table.YAxis.Channel, Values = (float[])table.YAxis.Values.Clone() },
            };
            for (int bit = 0; bit < 32; bit++)
            {
                if (((int)table.Cylinders & (1 << bit)) != 0)
                    result.ApplyChannels(bit);
            }
            // Gear g (bit g of Gears) is flag bit g-1; with no gear (or AllGears alone) the writer stores all the unit's gears.
            if ((int)table.Gears >> 1 != 0)
                result.ApplyGears((PVMTableGear)((int)table.Gears >> 1));
            return result;
        }
    }
}
