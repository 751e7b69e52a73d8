/*
 * Checks PC5DefinitionAdapter on simulated networks. The adapter builds an image (stk) of the
 * network, and a definition is made from that image. The definition's queries and tables read each
 * module's values from its own region. Maps imported into a FlashDocument are written to the unit
 * through WriteImage, and a PVM map is exported from the document. A second test edits the gear
 * calibration through the definition's configuration adapter, writes the image and reads the
 * result back from the unit's data file.
 */
using System;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Maps;
using DORLATIX.Maps.PVM;
using DORLATIX.Reflash.data;
using DORLATIX.Reflash.definition;
using Xunit;

namespace DORLATIX.Tests.C3
{
    [Collection("C3 networks")]
    public class DefinitionTests
    {
        /// <summary>SolutionTests.FuelMap (fuel adjustment code 0xD0, cylinders 1 and 2) with cells 1.5, -2.5 and 12 and a last cell, for the given gears (none: all).</summary>
        static ExportableMapCollection FuelMap(float lastCell, Gear gears = 0)
        {
            // SolutionTests.FuelMap gives Values {{1.5,2},{3,4},{5,6}}, indexed [x,y]. The array
            // is changed through the reference below, so the table ends as
            // {{1.5,2},{-2.5,4},{12,lastCell}}.
            ExportableMapCollection maps = SolutionTests.FuelMap(1.5f);
            ((Table2D)maps[1].Tables.Single()).Gears = gears;
            float[,] values = ((Table2D)maps[1].Tables.Single()).Values;
            values[1, 0] = -2.5f;
            values[2, 0] = 12;
            values[2, 1] = lastCell;
            return maps;
        }

        [Fact]
        public void NetworkImageAndDefinitionAreBuiltAndWritten()
        {
            // Gear counts of 5 (PC5) and 4 (SFM) differ from the factory 6, so the queries below
            // can tell whose setup they read.
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, f => f.GetConfigurationByType<SystemInfo>().NumGears = 5, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2, f => f.GetConfigurationByType<SystemInfo>().NumGears = 4);
            pc5.PlugUsb();
            sfm.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                // Both units get the map with last cell 6; the SFM's copy covers gears 1 and 3
                // only, while the PC5 passes 0, meaning all gears.
                foreach (BaseDevice unit in new BaseDevice[] { pc5Device, sfmDevice })
                    ((IMapProvider)DeviceService.getAssociatedProvider(unit)).WriteMap(unit, FuelMap(6, unit == sfmDevice ? Gear.Gear1 | Gear.Gear3 : 0));
                var adapter = new PC5DefinitionAdapter(Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice));

                BaseFile stk = adapter.CreateStk();
                Assert.Equal(0x90000, stk.Image.Count);
                // Only the SFM is named as a partner, so no IM5 module may be found in the image.
                Assert.True(PC5DefinitionAdapter.IsModulePresent(SourceTypeID.SFM, stk.Image));
                Assert.False(PC5DefinitionAdapter.IsModulePresent(SourceTypeID.IM5, stk.Image));

                ECUDefinition definition = PC5DefinitionAdapter.CreateDefinition(stk);
                // Each module's setup and tables are read at its own part of the image.
                Assert.Equal(5, definition.Query("@ after tbl_pc5_num_gears[0,0]", stk.Image));
                Assert.Equal(4, definition.Query("@ after tbl_sfm_num_gears[0,0]", stk.Image));
                // The PC5's table is for all its gears, the SFM's for gears 1 and 3.
                foreach (var (module, group, gears) in new[] { ("Fuel (Primary)", "", "all gears"), ("Fuel (Secondary)", ".Gear Specific", "Gear 1,3") })
                {
                    // The match is by prefix, so it ignores the suffix; the next line then checks
                    // the full group.
                    TableDefinition fuel = definition.VisibleTableDefinitions.Single(t => t.Group.StartsWith("Map Position 1." + module));
                    Assert.Equal("Map Position 1." + module + group, fuel.Group);
                    Assert.EndsWith(" and " + gears + ".", fuel.Description);
                    Assert.Equal(new[] { 0d, 50, 100 }, Enumerable.Range(0, 3).Select(x => fuel.X_Axis.GetValue(x, definition, stk.Image)));
                    // Cells (0,0), (1,0), (2,0) and (2,1) hold the values FuelMap set, with 6 as
                    // the last cell. Every value is exact in float, so the comparison as double
                    // holds.
                    Assert.Equal(new[] { 1.5, -2.5, 12, 6 }, new[] { (0, 0), (1, 0), (2, 0), (2, 1) }.Select(c => fuel.GetValue(c.Item1, c.Item2, definition, stk.ConfigTables, stk.Image)));
                }
                // The version passed in, 1.0, appears in the compatibility string after "PC5-3-".
                Assert.StartsWith("PC5-3-1.0-", PC5DefinitionAdapter.SetupTuneCompat(definition, stk, new Version(1, 0)));

                // A tune's map for the PC5's five gears is copied into the image's matching table and written to the unit.
                var doc = new FlashDocument(definition, stk);
                // Gears.setAllGears(5) matches the PC5's five gears, so the map goes into the
                // PC5's table. Its last cell, 9.5, tells it apart from the 6 already written.
                PC5DefinitionAdapter.ImportMaps(doc, FuelMap(9.5f, Gears.setAllGears(5)));
                adapter.WriteImage(doc.Image);
                // Compared with FuelMap(9.5f) without gears, so only the cell values are checked,
                // not the gear setting.
                Assert.Equal(((Table2D)FuelMap(9.5f)[1].Tables.Single()).Values, ((Table2D)pc5Device.ReadMap()[1].Tables.Single()).Values);

                // A driver serving the image in place of the unit reads its map.
                PVMDevice map = PC5DefinitionAdapter.ExportPvmMap(doc).Devices.Single(d => d.Tables.Count > 0);
                Assert.Equal(1, map.Tables.Single().Position);
                Assert.Equal(new[] { 0f, 50, 100 }, map.Tables.Single().XAxis.Values);
            }
            finally
            {
                pc5.UnplugUsb();
                sfm.UnplugUsb();
            }
        }

        [Fact]
        public void GearCalibrationIsEditedInTheImageAndWritten()
        {
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2);
            pc5.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                var adapter = new PC5DefinitionAdapter(Networks.Network<C3DevicePC5Net>(pc5Device));
                BaseFile stk = adapter.CreateStk();
                var doc = new FlashDocument(PC5DefinitionAdapter.CreateDefinition(stk), stk);
                var gearCalibration = doc.Definition.ConfigurationAdapters.OfType<PC5GearCalibrationAdapter>().Single();

                // The cast holds because this adapter returns a PC5GearCalibrationView.
                var view = (PC5GearCalibrationView)gearCalibration.CreateCalibration(doc);
                Assert.Equal(GearCalibrationMode.Ratio, view.Mode);
                // In Ratio mode LowerBounds is the ratio array itself, not a copy.
                Assert.Same(view.RatioLowerBounds, view.LowerBounds);
                Assert.Equal(6, view.LowerBounds.Length);
                Assert.Equal(65.535, view.Max, 3);

                // The ratio bounds are edited before Mode is switched to Voltage. The checks after
                // the write show that the ratio values are still stored.
                view.RatioLowerBounds[0] = 2.5;
                view.RatioUpperBounds[0] = 3.25;
                view.VoltageUpperBounds[5] = 4.5;
                view.Mode = GearCalibrationMode.Voltage;
                // ApplyCalibration changes doc.Image; WriteImage then sends the image to the PC5,
                // and its data file is read back.
                gearCalibration.ApplyCalibration(doc, view);
                adapter.WriteImage(doc.Image);

                SpeedGear gear = pc5Device.ReadDataFile(true).GetConfigurationByType<SpeedGear>();
                // Voltage mode is stored as GearMode.AnalogInput. Bound index 0 lands in
                // RatioTranslation1 and index 5 in VoltageTranslation6.
                Assert.Equal(GearMode.AnalogInput, gear.Mode);
                Assert.Equal(2.5f, gear.RatioTranslation1.Lower);
                Assert.Equal(3.25f, gear.RatioTranslation1.Upper);
                Assert.Equal(4.5f, gear.VoltageTranslation6.Upper);
            }
            finally
            {
                pc5.UnplugUsb();
            }
        }
    }
}
