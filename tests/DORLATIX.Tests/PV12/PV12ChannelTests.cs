/*
 * Tests PV12 channel handling both end to end and in parts. A unit from PV12Bench is plugged in
 * and fed wideband packets and OBD pass-through answers, and the test watches ChannelManager for
 * the samples, availability and tune compats that follow. ME17MessageProcessor is also driven
 * alone with hand-built messages, and PV12ChannelProvider and PV12Device are checked for the
 * channel catalogue and the O2 sensor list. ChannelManager and DefinitionManager are shared by
 * every test, so the test that adds available channels removes them again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.PV12;
using DORLATIX.Reflash;
using DORLATIX.Reflash.control;
using DORLATIX.Reflash.definition;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV12
{
    public class PV12ChannelTests
    {
        private static readonly ChannelID Rpm = new ChannelID(SourceTypeID.PowerVision12, 0, 0x100C, ChannelTypeID.Scalar);

        /// <summary>A unit in a Honda whose definition reads engine speed from OBD PID 0x0C.</summary>
        private static PV12Unit UnitInAHonda(string tuneCompat)
        {
            var rpm = new ChannelMonitor { Name = "Engine Speed", Channel = Rpm, MonitorType = MonitorType._OBD_Live_Monitor_, IndexAddr = 0x0C,
                Datatype = new Datatype { Width = FieldWidth.WORD, Factor = 0.25 } };
            var definition = new ECUDefinition { EcuID = new EcuID { TuneCompat = tuneCompat, EcuManufacturer = "Honda", EcuModel = "Keihin" } };
            definition.Monitors.Add("mon_rpm", rpm);
            DefinitionManager.AddDefinition(definition);
            ChannelManager.AddSupported(new[] { new Channel(Rpm, new ChannelInfo { Name = "Engine Speed" }) });
            PV12Unit unit = PV12Bench.NewUnit();
            unit.Vehicle = new PV3Vehicle { TuneCompat = tuneCompat };
            return unit;
        }

        private static double Latest(ChannelID id) => ChannelManager.GetChannelLatestSample(id).UnconvertedValue;

        [Fact]
        public async Task WidebandPacketsAndObdAnswersBecomeChannelValues()
        {
            // The ECU's definition is the file Definitions/HondaDefinition.xml beside the program.
            PV12Unit unit = PV12Bench.NewUnit();
            unit.Vehicle = new PV3Vehicle { TuneCompat = "TC-HONDA1" };
            await PV12Bench.Plug(unit);
            try
            {
                // Each tuple is raw value, sensor ready, sensor error and diagnostic code, as the
                // assertions read them back. The second channel's AFR is (33000 - 29492) / 100 ×
                // 14.7 = 515.676.
                unit.Wideband((1000, true, false, 3), (33000, false, true, 9));
                await Ui.Until(() => ChannelManager.IsAvailable(PV12ChannelProvider.WidebandO2Channel2DiagnosticCode));
                Assert.Equal(14.7, Latest(PV12ChannelProvider.WidebandO2Channel1AFR), 3);
                Assert.Equal((33000 - 29492) / 100.0 * 14.7, Latest(PV12ChannelProvider.WidebandO2Channel2AFR), 3);
                Assert.Equal(new double[] { 1, 0, 3, 0, 1, 9 }, new[] { PV12ChannelProvider.WidebandO2Channel1SensorReady, PV12ChannelProvider.WidebandO2Channel1SensorError,
                    PV12ChannelProvider.WidebandO2Channel1DiagnosticCode, PV12ChannelProvider.WidebandO2Channel2SensorReady,
                    PV12ChannelProvider.WidebandO2Channel2SensorError, PV12ChannelProvider.WidebandO2Channel2DiagnosticCode }.Select(Latest));
                Assert.Equal(new UnitID((byte)UnitType.AirFuelRatio, 0), ChannelManager.GetAvailableChannel(PV12ChannelProvider.WidebandO2Channel1AFR).Info.UnitId);

                // Vehicle speed, engine load (128 / 2.55) and their sum. The first answers only bring the ECU's identity and the channels in.
                ChannelID[] ids = new uint[] { 0x100D, 0x1004, 0x1100 }.Select(c => new ChannelID(SourceTypeID.PowerVision12, 0, c)).ToArray();
                // Both answers are sent again on every poll until all three ids have a sample.
                await Ui.Until(() =>
                {
                    unit.PassThrough(0x7E8, 0x41, 0x0D, 42);
                    unit.PassThrough(0x7E8, 0x41, 0x04, 128);
                    return ids.All(id => ChannelManager.GetChannelLatestSample(id) != null);
                });
                // Rounded to three places: 42, then 128 / 2.55 = 50.196, then 42 + 50.196 = 92.196
                // for id 0x1100.
                Assert.Equal(new[] { 42, 50.196, 92.196 }, ids.Select(id => Math.Round(Latest(id), 3)));
                Assert.Contains("TC-HONDA1", ChannelManager.GetTuneCompatsSeen());
            }
            finally
            {
                unit.Unplug();
            }
        }

        [Fact]
        public async Task IdleLinksArePingedAndStaleChannelsDropped()
        {
            PV12Unit unit = UnitInAHonda("TC-HONDA2");
            PV12Device device = await PV12Bench.Plug(unit);
            try
            {
                unit.Wideband((1000, true, false, 0));
                await Ui.Until(() =>
                {
                    // This is a mode 01 answer for PID 0x0C with bytes 0x0B 0xB8, which is 3000
                    // raw. The monitor's WORD width and 0.25 factor give 750, the standard (256·A
                    // + B) / 4 for that PID.
                    unit.PassThrough(0x7E8, 0x41, 0x0C, 0x0B, 0xB8);
                    return ChannelManager.GetChannelLatestSample(Rpm) != null;
                });
                Assert.True(ChannelManager.IsAvailable(PV12ChannelProvider.WidebandO2Channel1AFR));
                // GuidRequests counts the unit's GUID queries. At least three more after the
                // traffic stops show that the device keeps pinging a quiet link.
                int pings = unit.GuidRequests;
                await Ui.Until(() => unit.GuidRequests > pings + 2);

                // Ten seconds without wideband packets or OBD answers: both kinds of channels go, and the ECU with them.
                await Ui.Until(() => !ChannelManager.IsAvailable(Rpm), 15);
                Assert.False(ChannelManager.IsAvailable(PV12ChannelProvider.WidebandO2Channel1AFR));
                // After the drop, asking for the ECU identity fails with ERR_OBD_IO, while the
                // device itself stays connected.
                Assert.Equal(CommandResult.ERR_OBD_IO, device.GetConnectedEcuID(out EcuID id));
                Assert.True(device.Connected);
            }
            finally
            {
                unit.Unplug();
            }
        }

        [Fact]
        public void ObdAnswersAreDecodedByServiceAndComposedMonitorsSummed()
        {
            // Monitors are matched by IndexAddr. One-byte PIDs 0x0D and 0x06 match service 0x01
            // answers (0x41), and the two-byte identifier 0xF40B matches a service 0x22 answer
            // (0x62). Speed has no Datatype, so its byte 88 comes out as 88.
            var speed = new ChannelMonitor { IndexAddr = 0x0D };
            var boost = new ChannelMonitor { IndexAddr = 0xF40B, Datatype = new Datatype { Width = FieldWidth.WORD, Factor = 0.1, Addend = -100 } };
            var trim = new ChannelMonitor { IndexAddr = 0x06, Datatype = new Datatype { Factor = 0.5, Addend = -64 } };
            var total = new ChannelMonitor { MonitorType = MonitorType._composite_monitor_ };
            total.Components.Add(speed);
            total.Components.Add(trim);
            var processor = new ME17MessageProcessor(new ECUDefinition(), 0xFF) { Monitors = new[] { speed, boost, trim }, CompositeMonitors = new[] { total } };
            var values = new List<(ChannelMonitor, double)>();
            processor.ValueProcessed += (s, e) => values.Add((e.Monitor, e.Value));
            // A zeroed header of OBDOffset bytes comes before each answer, and that same offset is
            // passed with the message.
            byte[] header = new byte[processor.OBDOffset];

            processor.ProcessMessage(header.Concat(new byte[] { 0x41, 0x0D, 88 }).ToArray(), processor.OBDOffset, DateTime.Now);
            // This post comes before trim has a value and adds no total; the expected list holds
            // only one total.
            processor.PostCompositeChannelValues(DateTime.Now);
            processor.ProcessMessage(header.Concat(new byte[] { 0x62, 0xF4, 0x0B, 0x04, 0xD2 }).ToArray(), processor.OBDOffset, DateTime.Now);
            // A negative response (0x7F to service 0x22) and, on the next line, a boost answer one
            // byte short add no values.
            processor.ProcessMessage(header.Concat(new byte[] { 0x7F, 0x22, 0x31 }).ToArray(), processor.OBDOffset, DateTime.Now);
            processor.ProcessMessage(header.Concat(new byte[] { 0x62, 0xF4, 0x0B, 0x04 }).ToArray(), processor.OBDOffset, DateTime.Now);
            processor.ProcessMessage(header.Concat(new byte[] { 0x41, 0x06, 140 }).ToArray(), processor.OBDOffset, DateTime.Now);
            processor.PostCompositeChannelValues(DateTime.Now);

            // Boost is 0x04D2 = 1234, so 1234 × 0.1 - 100 = 23.4. Trim is 140 × 0.5 - 64 = 6. The
            // total is 88 + 6 = 94, because boost is not a component.
            Assert.Equal(new[] { (speed, 88.0), (boost, 1234 * 0.1 - 100), (trim, 6.0), (total, 94.0) }, values);
        }

        [Fact]
        public void TheCatalogueListsTheUnitsOwnChannels()
        {
            Channel[] channels = new PV12ChannelProvider().CreateSupportedChannels();
            // Eleven channels; the AFR 1 channel sits at index 1, which the check on new infos
            // uses.
            Assert.Equal(11, channels.Length);
            Channel afr1 = channels.Single(c => c.ID == PV12ChannelProvider.WidebandO2Channel1AFR);
            Assert.Equal("Air Fuel Ratio 1", afr1.Info.Name);
            Assert.Equal(new UnitID((byte)UnitType.AirFuelRatio, 0), afr1.Info.UnitId);
            Assert.Equal("Analog Voltage", channels.Single(c => c.ID == PV12ChannelProvider.A2DVoltageChannelID).Info.Name);
            // Each call makes new infos, so a caller may change them.
            afr1.Info.Name = "changed";
            Assert.Equal("Air Fuel Ratio 1", new PV12ChannelProvider().CreateSupportedChannels()[1].Info.Name);

            // The device has index 7. The linearized O2 channel is made with index 7 and the two
            // VSR channels with 0.
            var device = new PV12Device(7);
            var vsr2 = new ChannelID(SourceTypeID.PowerVision12, 0, 302, ChannelTypeID.VSR);
            var vsr1 = new ChannelID(SourceTypeID.PowerVision12, 0, 301, ChannelTypeID.VSR);
            var linearized = new ChannelID(SourceTypeID.PowerVision12, 7, (uint)DJSensorChannelID.LinearizedO2, ChannelTypeID.Scalar);
            ChannelID[] ids = { vsr2, vsr1, linearized };
            foreach (ChannelID id in ids)
                ChannelManager.AddAvailableChannel(id, new ChannelInfo());
            try
            {
                O2ChannelInfo[] sensors = device.GetChannelInfo().ToArray();
                // The channels were added as vsr2, vsr1, linearized but come back with the
                // linearized one first, then VSR ids 301 and 302 in rising order, with indices 0,
                // 2 and 3.
                Assert.Equal(new[] { linearized, vsr1, vsr2 }, sensors.Select(s => s.Channel));
                Assert.Equal("Simple VSR VSR", string.Join(" ", sensors.Select(s => s.Type)));
                Assert.Equal(new[] { 0, 2, 3 }, sensors.Select(s => s.Index));
                Assert.All(sensors, s => Assert.Same(device, s.Provider));
            }
            finally
            {
                // Takes the three channels out of the shared manager so that later tests do not
                // see them.
                ChannelManager.RemoveAvailable(ids);
            }
        }
    }
}
