/*
 * Exercises the static DynoPortal against a ConnectedDyno: connection and identity, boot mode,
 * reading and sending the data file, single commands, features gated by firmware version, and the
 * behaviour with no dyno at all. Each test opens its dyno in a using block, because the
 * ConnectedDyno constructor asserts that no dyno is still connected. Data file calls work on a
 * copy. Edits made through the Get...Config accessors stay local until SendDynoDataFile writes
 * them, and only then does a fresh GetDataFile show them. With no dyno, most calls report failure,
 * null or a default value, and some throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.DevicePortal;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.CPU.Status;
using Xunit;

namespace DORLATIX.Tests.Portal
{
    public class DynoPortalTests
    {
        [Fact]
        public void DynoConnectsReportsItsIdentityAndDisconnects()
        {
            var guid = Guid.NewGuid();
            // The guid and the firmware version 1.2 given here are what GetDeviceInfo reports
            // back.
            using (var dyno = new ConnectedDyno(new Version(1, 2), guid))
            {
                Assert.True(DynoPortal.IsConnected());
                Assert.Equal(dyno.Device.ID, DynoPortal.GetConnectedDeviceID());
                DynoPortal.WriteSerialNumber("DX1234");
                CPUDeviceInfo info = DynoPortal.GetDeviceInfo();
                Assert.Equal(guid, info.Guid);
                Assert.Equal(new Version(1, 2), info.FirmwareVersion);
                Assert.Equal("DX1234", info.SerialNumber);
                Assert.True(DynoPortal.IsConnected(guid));
                Assert.False(DynoPortal.IsConnected(Guid.NewGuid()));
                // IsAttached returns the DeviceID of the connected dyno that has this guid.
                Assert.Equal(dyno.Device.ID, DynoPortal.IsAttached(guid));
                Assert.False(DynoPortal.IsBootMode);

                DynoPortal.Disconnect();
                Assert.False(DynoPortal.IsConnected());
                Assert.Equal(default(DeviceID), DynoPortal.GetConnectedDeviceID());
                // A second Disconnect, with nothing left connected, throws
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => DynoPortal.Disconnect());
            }
        }

        [Fact]
        public void EnteringBootModeSwapsTheDynoForItsBootloader()
        {
            using (var dyno = new ConnectedDyno())
            {
                // Entering boot mode connects the bootloader in place of the dyno, so IsConnected
                // turns false and a second request fails because there is no dyno.
                Assert.True(DynoPortal.EnterBootMode());
                Assert.True(DynoPortal.IsBootMode);
                Assert.False(DynoPortal.IsConnected());
                Assert.False(DynoPortal.EnterBootMode());
            }
            // Disposing closes the bootloader connection too, which clears IsBootMode.
            Assert.False(DynoPortal.IsBootMode);
        }

        [Fact]
        public void DataFileSectionsAreReadChangedAndSentBack()
        {
            using (new ConnectedDyno())
            {
                DataFile file = DynoPortal.GetDataFile();
                Assert.False(DynoPortal.DynoHasRetarder()); // a blank unit has no retarders
                SystemConfig system = DynoPortal.GetSystemConfig(file);
                system.Model = "248HS";
                DynoPortal.SetSystemConfig(file, system);
                DynoPortal.SetLoadControlConfig(file, new LoadControlConfig { RetardersPerDrum2 = 2 });
                // The drum config is an object held by the file, so setting its circumference
                // edits the file without a Set call.
                DynoPortal.GetDrum1Config(file).DrumCircumference = 10;
                Assert.True(DynoPortal.SetUserAnalogConfig(file, new UserAnalogConfig()));
                DynoPortal.SetV4Config(file, new V4Config());
                // Edits stay in the copy until it is sent.
                Assert.Null(DynoPortal.GetDynoModel(DynoPortal.GetDataFile()));

                var progress = new List<int>();
                // The ProgressDelegate cast picks this overload of SendDynoDataFile; it reports 0
                // and then 100.
                Assert.True(DynoPortal.SendDynoDataFile(file, (ProgressDelegate)((p, m) => progress.Add(p))));
                Assert.Equal(new[] { 0, 100 }, progress);

                DataFile back = DynoPortal.GetDataFile(true);
                Assert.Equal("248HS", DynoPortal.GetDynoModel(back));
                // The load control config that was sent puts two retarders on drum 2, so the dyno
                // now reports a retarder.
                Assert.True(DynoPortal.DynoHasRetarder());
                Assert.Equal(10f, DynoPortal.GetDrum1Config(back).DrumCircumference);
                Assert.Equal(2, DynoPortal.GetLoadControlConfig(back).RetardersPerDrum2);
                Assert.NotNull(DynoPortal.GetDrum2Config(back));
                Assert.NotNull(DynoPortal.GetRetarderConfig(back));
                Assert.NotNull(DynoPortal.GetUserAnaConfig(back));
                Assert.NotNull(DynoPortal.GetRPMConfig(back));
                Assert.NotNull(DynoPortal.GetVersionConfig(back));
                Assert.NotNull(DynoPortal.GetLimitsConfig(back));
                Assert.NotNull(DynoPortal.GetV4Config(back));

                // The worker form reports progress through the worker.
                var worker = new BackgroundWorker { WorkerReportsProgress = true };
                int reports = 0;
                worker.ProgressChanged += (s, e) => reports++;
                // The same in-place editing works on the copy read back from the dyno.
                DynoPortal.GetSystemConfig(back).Model = "SD12";
                Assert.True(DynoPortal.SendDynoDataFile(back, worker));
                Assert.Equal("SD12", DynoPortal.GetDynoModel(DynoPortal.GetDataFile()));
                // The worker overload raises ProgressChanged twice, as many times as the delegate
                // overload reported.
                Assert.Equal(2, reports);
            }
        }

        [Fact]
        public void CommandsReachTheDynoAndAreReadBack()
        {
            using (var dyno = new ConnectedDyno())
            {
                // Switching sampling on the dyno switches ChannelManager logging along with it.
                Assert.True(DynoPortal.SetSampling(true));
                Assert.True(ChannelManager.Logging);
                Assert.True(DynoPortal.SetSampling(false));
                Assert.False(ChannelManager.Logging);

                Assert.True(DynoPortal.SetBrake(true));
                Assert.True(DynoPortal.GetBrake());
                Assert.True(DynoPortal.SetLoadControlOnOrOff(true));
                // Turning load control on shows up as 1 on the dyno's DYNO_STATE_3_BF_ID channel.
                Assert.Equal(1, ChannelManager.GetChannelLatestSample(dyno.Channel(ChannelMap.DYNO_STATE_3_BF_ID)).UnconvertedValue);

                DynoPortal.SetLoadControl(new LoadControlParams { Source = LoadControlSource.Torque, SetPoint1 = 50, SetPoint2 = 60 });
                LoadControlParams load = DynoPortal.GetLoadControl();
                Assert.Equal((LoadControlSource.Torque, 50f, 60f), (load.Source, load.SetPoint1, load.SetPoint2));

                Assert.True(DynoPortal.SetRpmSource((DynoRPMSource)2));
                Assert.Equal((DynoRPMSource)2, DynoPortal.GetRpmSource());
                DynoPortal.SetRpmGearRatio(3.5f);
                Assert.Equal(3.5f, DynoPortal.GetRpmGearRatio());
                var time = DateTime.Now;
                DynoPortal.SetAuxRpm(2500, time);
                // The aux RPM and its time reach the driver unchanged.
                Assert.Equal((2500, time), (dyno.Driver.AuxRPM, dyno.Driver.AuxRPMTime));

                DynoPortal.WriteSerialNumber("SN-77 ");
                // The trailing space of "SN-77 " is gone when the serial is read back.
                Assert.Equal("SN-77", DynoPortal.ReadSerialNumber());
                DynoPortal.SetLocation("Bay 3");
                // The location is stored in the system section of the dyno's data file.
                Assert.Equal("Bay 3", DynoPortal.GetSystemConfig(DynoPortal.GetDataFile()).Location);
            }
        }

        [Fact]
        public void FeaturesFollowTheFirmwareVersion()
        {
            // Gear ratio needs firmware 1.1 and software RPM needs 1.4, so 1.0 supports neither,
            // 1.1 supports only gear ratio and 1.4 supports both.
            foreach (var (firmware, gearRatio, softwareRpm) in new[] { (new Version(1, 0), false, false), (new Version(1, 1), true, false), (new Version(1, 4), true, true) })
            {
                using (new ConnectedDyno(firmware))
                {
                    Assert.Equal(gearRatio, DynoPortal.IsFeatureSupported(DynoFeature.GearRatio));
                    Assert.Equal(softwareRpm, DynoPortal.IsFeatureSupported(DynoFeature.SoftwareRpm));
                }
            }
            // With no dyno connected, the feature is reported as unsupported.
            Assert.False(DynoPortal.IsFeatureSupported(DynoFeature.GearRatio));
        }

        [Fact]
        public void WithoutADynoCallsReportFailureOrThrow()
        {
            Assert.False(DynoPortal.IsConnected());
            Assert.False(DynoPortal.SetSampling(true));
            Assert.False(DynoPortal.SetBrake(true));
            Assert.False(DynoPortal.SetLoadControlOnOrOff(true));
            Assert.False(DynoPortal.SetRpmSource((DynoRPMSource)1));
            Assert.Null(DynoPortal.GetDataFile());
            Assert.False(DynoPortal.SendDynoDataFile(new DataFile(), (ProgressDelegate)null));
            Assert.Null(DynoPortal.GetLoadControl());
            Assert.Equal(0f, DynoPortal.GetRpmGearRatio());
            Assert.Equal(default(DynoRPMSource), DynoPortal.GetRpmSource());
            Assert.True(DynoPortal.DynoHasRetarder()); // assumed when it cannot be read
            Assert.False(DynoPortal.EnterBootMode());
            Assert.Throws<InvalidOperationException>(() => DynoPortal.SetRpmGearRatio(1));
            Assert.Throws<InvalidOperationException>(() => DynoPortal.SetAuxRpm(1, DateTime.Now));
            Assert.Throws<InvalidOperationException>(() => DynoPortal.SetLoadControl(new LoadControlParams()));
            Assert.Throws<InvalidOperationException>(() => DynoPortal.WriteSerialNumber("1"));
            Assert.Throws<InvalidOperationException>(() => DynoPortal.ReadSerialNumber());
            Assert.Throws<InvalidOperationException>(() => DynoPortal.SetLocation("x"));
        }
    }
}
