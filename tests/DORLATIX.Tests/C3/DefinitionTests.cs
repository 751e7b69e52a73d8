using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Maps.PVM;
using DORLATIX.Reflash.data;
using DORLATIX.Reflash.definition;
using Xunit;

namespace DORLATIX.Tests.C3
{
    [Collection("C3 networks")]
    public class DefinitionTests
    {
        /// <summary>
        /// Stores, as a unit keeps its tables, one fuel table of map position 1 for cylinders 1 and 2
        /// (a header for each, fuel adjustment channels 0xD0 and 0xD1, all six gears): X axis at FRAM
        /// 0 (throttle 0, 50, 100), Y axis at 0xC0 (1000, 6000 rpm), tenths of percent at 0x180.
        /// </summary>
        static void StoreFuelTable(PC5Unit unit, params short[] tenths)
        {
            unit.Write(0x80000000, new byte[] { 3, 197, 0, 0 }.Concat(new[] { 0f, 50f, 100f }.SelectMany(BitConverter.GetBytes)).ToArray());
            unit.Write(0x800000C0, new byte[] { 2, 28, 0, 0 }.Concat(new[] { 1000f, 6000f }.SelectMany(BitConverter.GetBytes)).ToArray());
            unit.Write(0x80000180, tenths.SelectMany(BitConverter.GetBytes).ToArray());
            var list = new List<byte>();
            list.AddRange(BitConverter.GetBytes(2));
            list.AddRange(BitConverter.GetBytes(0x80006008));
            foreach (byte channel in new byte[] { 0xD0, 0xD1 })
            {
                list.AddRange(new byte[] { 0x80 | 0x40 | 1, (byte)TableClass.TableFuelAdjustType, 0x3F, channel });
                list.AddRange(new[] { 0x80000000, 0x800000C0, 0x80000180 }.SelectMany(BitConverter.GetBytes));
            }
            unit.Write(0x80006000, list.ToArray());
        }

        [Fact]
        public void NetworkImageAndDefinitionAreBuiltAndWritten()
        {
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2);
            StoreFuelTable(pc5, 15, 20, 30, 40, 50, 60);
            pc5.PlugUsb();
            sfm.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                var adapter = new PC5DefinitionAdapter(Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice));

                BaseFile stk = adapter.CreateStk();
                Assert.Equal(0x90000, stk.Image.Count);
                Assert.True(PC5DefinitionAdapter.IsModulePresent(SourceTypeID.SFM, stk.Image));
                Assert.False(PC5DefinitionAdapter.IsModulePresent(SourceTypeID.IM5, stk.Image));

                ECUDefinition definition = PC5DefinitionAdapter.CreateDefinition(stk);
                TableDefinition fuel = definition.TableDefinitions["tbl_1_1_TableFuelAdjustType_180"];
                Assert.Equal("Map Position 1.Fuel (Primary)", fuel.Group);
                Assert.Equal(new[] { 0d, 50, 100 }, Enumerable.Range(0, 3).Select(x => fuel.X_Axis.GetValue(x, definition, stk.Image)));
                Assert.Equal(1.5, fuel.GetValue(0, 0, definition, stk.ConfigTables, stk.Image), 3);
                Assert.Equal(6.0, fuel.GetValue(2, 1, definition, stk.ConfigTables, stk.Image), 3);
                // The SFM's setup tables are the PC5's, read at its part of the image.
                Assert.Equal(2, definition.Query("@ after tbl_sfm_num_cylinders[0,0]", stk.Image));
                Assert.StartsWith("PC5-3-1.0-", PC5DefinitionAdapter.SetupTuneCompat(definition, stk, new Version(1, 0)));

                fuel.SetValue(0, 0, 9.5, definition, stk.ConfigTables, stk.Image);
                adapter.WriteImage(stk.Image);
                Assert.Equal(95, BitConverter.ToInt16(pc5.Read(0x80000180, 2), 0));

                // A driver serving the image in place of the unit reads its map.
                PVMDevice map = PC5DefinitionAdapter.ExportPvmMap(new FlashDocument(definition, stk)).Devices.Single(d => d.Tables.Count > 0);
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

                var view = (PC5GearCalibrationView)gearCalibration.CreateCalibration(doc);
                Assert.Equal(GearCalibrationMode.Ratio, view.Mode);
                Assert.Same(view.RatioLowerBounds, view.LowerBounds);
                Assert.Equal(6, view.LowerBounds.Length);
                Assert.Equal(65.535, view.Max, 3);

                view.RatioLowerBounds[0] = 2.5;
                view.RatioUpperBounds[0] = 3.25;
                view.VoltageUpperBounds[5] = 4.5;
                view.Mode = GearCalibrationMode.Voltage;
                gearCalibration.ApplyCalibration(doc, view);
                adapter.WriteImage(doc.Image);

                SpeedGear gear = pc5Device.ReadDataFile(true).GetConfigurationByType<SpeedGear>();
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
