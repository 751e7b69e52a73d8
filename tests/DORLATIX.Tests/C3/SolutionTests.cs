/*
 * Reads and writes a Solution of a PC5 and SFM network through the C3 provider, which is cast here
 * to ISolutionProvider and to IDataFileProvider. A fuel table is first written to the PC5 alone.
 * The read solution is checked and edited, then written back through the network, and a second
 * read shows the tables on both units. The network's data file is read for its cylinder setup, and
 * writing it is refused. FuelMap is shared with DefinitionTests.
 */
using System;
using System.Linq;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.C3.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.Solutions;
using DORLATIX.Maps;
using DORLATIX.Tests.PC5;
using Xunit;

namespace DORLATIX.Tests.C3
{
    [Collection("C3 networks")]
    public class SolutionTests
    {
        /// <summary>A fuel table (fuel adjustment code 0xD0) of map position 1 for cylinders 1 and 2.</summary>
        internal static ExportableMapCollection FuelMap(float firstCell)
        {
            // Values are indexed [x,y]: the first index follows the 3-value TPS X axis, the second
            // the 2-value RPM Y axis, so Values[0,0] is TPS 0 at 1000.
            var table = new Table2D
            {
                Type = TableType.FuelMain,
                Channel = 0xD0,
                MapPosition = (MapPosition)1,
                Cylinders = Cylinder.Cylinder1 | Cylinder.Cylinder2,
                XAxis = new TableAxis { Channel = AxisChannel.TPS, Values = new float[] { 0, 50, 100 } },
                YAxis = new TableAxis { Channel = AxisChannel.RPM, Values = new float[] { 1000, 6000 } },
                Values = new float[,] { { firstCell, 2 }, { 3, 4 }, { 5, 6 } },
            };
            var map = new Map { Position = 1 };
            map.Tables.Add(table);
            return new ExportableMapCollection { map };
        }

        [Fact]
        public void SolutionOfANetworkIsReadAndWritten()
        {
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2);
            pc5.PlugUsb();
            sfm.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                ((IMapProvider)Units.PC5).WriteMap(pc5Device, FuelMap(1.5f));
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice);
                var provider = (ISolutionProvider)Networks.Provider;

                Solution solution = provider.ReadSolution(network, null);
                Assert.Equal(network.Name, solution.DeviceName);
                Assert.True(solution.VehicleInfo.HasSFM);
                Assert.Equal(Cylinder.Cylinder1 | Cylinder.Cylinder2, solution.VehicleInfo.Cylinders);
                Assert.NotEmpty(solution.Configurations);
                Table2D fuel = solution.Maps[1].Tables.OfType<Table2D>().Single(t => t.Type == TableType.FuelMain);
                // No target AFR table is stored, so one is made from the fuel table, cleared.
                Table2D afr = solution.Maps[1].Tables.OfType<Table2D>().Single(t => t.Type == TableType.FuelChannel);
                Assert.Equal(1.5f, fuel.Values[0, 0]);
                Assert.Equal(0f, afr.Values[0, 0]);

                fuel.Values[0, 0] = 7.5f;
                afr.Values[0, 0] = 13.2f;
                // Written through the network, not through a unit.
                provider.WriteSolution(network, solution);

                // Every unit of the network now holds the tune's tables.
                var read = provider.ReadSolution(network, null).Maps[1].Tables.OfType<Table2D>().ToArray();
                // Before the write, Single found one table of each type; now each type has two,
                // one per unit.
                Assert.Equal(2, read.Count(t => t.Type == TableType.FuelMain && t.Values[0, 0] == 7.5f));
                Assert.Equal(2, read.Count(t => t.Type == TableType.FuelChannel && t.Values[0, 0] == 13.2f));

                // The network's data file tells what it controls; it cannot be written as one.
                var dataFiles = (IDataFileProvider)Networks.Provider;
                DataFile file = dataFiles.ReadDataFile(network);
                Assert.Equal(2, file.GetConfigurationByType<VehicleInfo>().numberOfCylindersControlled);
                // Cylinder configurations are looked up by name, such as "Cylinder 2".
                Assert.True(((CylinderInfo)file.GetConfigurationByName("Cylinder 2")).fuelInjectorControl);
                // The file just read from the network is refused on write with
                // NotSupportedException rather than with a result value.
                Assert.Throws<NotSupportedException>(() => dataFiles.WriteDataFile(network, file, null));
            }
            finally
            {
                pc5.UnplugUsb();
                sfm.UnplugUsb();
            }
        }
    }
}
