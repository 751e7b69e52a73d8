/*
 * Tests that a 2-D table written through the PC5 map provider reads back with the same values,
 * axes and position, and that a device map can be read for a data file that has no device setup.
 * Both tests use a simulated device built from a factory image, with no USB or CAN.
 */
using System;
using System.Linq;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Maps;
using DORLATIX.Maps;
using DORLATIX.Maps.PVM;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class MapTests
    {
        [Fact]
        public void MapWrittenToSimulatedUnitReadsBack()
        {
            BaseDevice unit = Units.Simulated(Units.FactoryImage(Guid.NewGuid(), "SN2"));
            // Two rows by three columns, with negative and fractional values, so any sign or scale
            // loss shows up.
            var values = new float[,] { { 1.5f, -2f, 0f }, { 3f, 4.5f, -6f } };
            var table = new Table2D
            {
                Type = (TableType)1,
                // Fuel adjustment, output channel 0.
                Channel = 0xD0,
                MapPosition = (MapPosition)1,
                XAxis = new TableAxis { Channel = (AxisChannel)1, Values = new float[] { 1000, 4000 } },
                YAxis = new TableAxis { Channel = (AxisChannel)2, Values = new float[] { 0, 50, 100 } },
                Values = values,
            };
            var map = new Map();
            map.Tables.Add(table);
            var maps = new ExportableMapCollection { map };

            ((IMapProvider)Units.PC5).WriteMap(unit, maps);

            // Single on both the maps and the tables requires the read-back to hold exactly one
            // map with one table.
            Table2D read = (Table2D)unit.ReadMap().Single().Tables.Single();
            Assert.Equal(values, read.Values);
            Assert.Equal(new float[] { 1000, 4000 }, read.XAxis.Values);
            Assert.Equal(new float[] { 0, 50, 100 }, read.YAxis.Values);
            Assert.Equal((MapPosition)1, read.MapPosition);
        }

        [Fact]
        public void DataFileWithoutDeviceSetupIsReadAgainFromTheUnit()
        {
            BaseDevice unit = Units.Simulated(Units.FactoryImage(Guid.NewGuid(), "SN4"));
            // An empty DataFile has no device setup, so the map has to come from the device
            // itself.
            Assert.NotNull(MapReader.GetDeviceMap(new DataFile(), unit, PVMDeviceType.DYNA_PC5));
        }
    }
}
