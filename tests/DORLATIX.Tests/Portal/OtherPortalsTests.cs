/*
 * Covers the portals for PowerVision logging, the WB2 wideband, and the FlashScan and Predator
 * serial-port units. The PowerVision test switches logging on and off, both plainly and with
 * logging always enabled, and records every change event. The WB2, FlashScan and Predator tests
 * connect a device by installing a driver on it. They close the connection through DeviceService
 * in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.DevicePortal;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PowerVision;
using DORLATIX.Devices.ThirdParty.DiabloSportPredator;
using DORLATIX.Devices.ThirdParty.EFILiveFlashScan;
using DORLATIX.Devices.WB2;
using Xunit;

namespace DORLATIX.Tests.Portal
{
    /// <summary>The portals to the logging, wideband and serial-port units.</summary>
    public class OtherPortalsTests
    {
        [Fact]
        public void PowerVisionLoggingIsSwitchedAndReopenedWhileAlwaysEnabled()
        {
            Ui.Run(async () =>
            {
                // Init runs before the handlers are added.
                PowerVisionPortal.Init();
                var logging = new List<bool>();
                PowerVisionLoggingEnabledChangedHandler handler = (s, e) => logging.Add(e.LoggingEnabled);
                int alwaysChanged = 0;
                EventHandler always = (s, e) => alwaysChanged++;
                PowerVisionPortal.PowerVisionLoggingChanged += handler;
                PowerVisionPortal.LoggingAlwaysEnabledChanged += always;
                var form = new Form();
                form.Show(); // the re-opening is queued on the UI thread
                var device = new PowerVisionDevice(0);
                try
                {
                    Assert.False(PowerVisionPortal.GetDataLoggingState());
                    PowerVisionPortal.SetDataLoggingState(true);
                    Assert.True(PowerVisionPortal.GetDataLoggingState());
                    PowerVisionPortal.SetDataLoggingState(false);
                    Assert.False(PowerVisionPortal.GetDataLoggingState());
                    // Turning logging off leaves the PowerVision device out of the connected set.
                    Assert.DoesNotContain(device.ID, DeviceService.GetConnected());

                    PowerVisionPortal.SetDataLoggingAlwaysEnabled(true);
                    Assert.True(PowerVisionPortal.GetDataLoggingAlwaysEnabled());
                    PowerVisionPortal.SetDataLoggingState(true);
                    // With logging always enabled, switching it off is followed by a re-open,
                    // which the test waits for.
                    PowerVisionPortal.SetDataLoggingState(false);
                    await Ui.Until(() => PowerVisionPortal.GetDataLoggingState(), 1);
                    Assert.True(PowerVisionPortal.GetDataLoggingState());
                    // Only the one switch to always enabled has been seen so far; the reset in
                    // finally comes later.
                    Assert.Equal(1, alwaysChanged);
                }
                finally
                {
                    PowerVisionPortal.SetDataLoggingAlwaysEnabled(false);
                    PowerVisionPortal.PowerVisionLoggingChanged -= handler;
                    PowerVisionPortal.LoggingAlwaysEnabledChanged -= always;
                    device.Disconnect();
                }
                // The events are on and off from the first pair, on and off from the second pair,
                // then on again from the re-open.
                Assert.Equal(new[] { true, false, true, false, true }, logging);
            });
        }

        [Fact]
        public void WB2DataFileIsReadAndSentBackWithItsLambdaSection()
        {
            // With no WB2 connected, the ID is the default and there is no data file.
            Assert.Equal(default(DeviceID), WB2Portal.GetConnectedDeviceID());
            Assert.Null(WB2Portal.GetDataFile());
            var wb2 = new WB2Device(0);
            wb2.InstallDriver(new WB2Driver());
            try
            {
                Assert.Equal(wb2.ID, WB2Portal.GetConnectedDeviceID());
                DataFile file = WB2Portal.GetDataFile();
                Assert.NotNull(WB2Portal.GetLambdaConfig(file));

                var progress = new List<int>();
                // Sending an empty data file reports 0 and then 100, and leaves the unit without a
                // lambda section.
                WB2Portal.SendDataFile(new DataFile(), (p, m) => progress.Add(p));
                Assert.Equal(new[] { 0, 100 }, progress);
                Assert.Null(WB2Portal.GetLambdaConfig(WB2Portal.GetDataFile()));
                // A null progress callback is accepted, and sending the original file back
                // restores the lambda section.
                WB2Portal.SendDataFile(file, null);
                Assert.NotNull(WB2Portal.GetLambdaConfig(WB2Portal.GetDataFile()));
            }
            finally
            {
                DeviceService.Connections.Close(wb2.ID);
            }
        }

        [Fact]
        public void FlashScanPortKeepsItsNameAndTheUnitsStringChannelsAreListed()
        {
            FlashScanPortal.SetPortName("/dev/ttyUSB0");
            Assert.Equal("/dev/ttyUSB0", FlashScanPortal.GetPortName());

            var unit = new FlashScanDevice(0);
            Assert.False(FlashScanPortal.GetConnectedState(unit.ID));
            // Before a driver is installed, the unit is not connected and has no list of string
            // channels.
            Assert.Null(FlashScanPortal.GetStringChannelsEnabled(unit.ID));
            // The driver is given one string channel, Gear, with four values.
            unit.InstallDriver(new FlashScanDriver(new Dictionary<string, string[]> { { "Gear", new[] { "P", "R", "N", "D" } } }));
            try
            {
                Assert.True(FlashScanPortal.GetConnectedState(unit.ID));
                ChannelID gear = FlashScanPortal.GetStringChannelsEnabled(unit.ID).Single();
                Assert.Equal("Gear", ChannelManager.GetAvailableChannel(gear).Info.Name);
                Assert.Equal(new[] { "P", "R", "N", "D" }, FlashScanPortal.GetStringsForStringChannel("Gear"));
                // An unknown channel name gives an empty list, not null.
                Assert.Empty(FlashScanPortal.GetStringsForStringChannel("Boost"));
            }
            finally
            {
                DeviceService.Connections.Close(unit.ID);
            }
            // Closing the connection marks the unit as disconnected again.
            Assert.False(FlashScanPortal.GetConnectedState(unit.ID));
        }

        [Fact]
        public void PredatorPortSettingsAreKeptAndTheUnitReportsWhoItIs()
        {
            PredatorPortal.SetPortName("COM4");
            PredatorPortal.SetAutoDetectState(true);
            Assert.Equal("COM4", PredatorPortal.GetPortName());
            Assert.True(PredatorPortal.GetAutoDetectState());
            // Auto-detect is turned back off once its setting has been checked.
            PredatorPortal.SetAutoDetectState(false);

            var unit = new PredatorDevice(0);
            Assert.False(PredatorPortal.GetConnectedState(unit.ID));
            unit.InstallDriver(new PredatorDriver("P-1001", new Version(2, 3)));
            try
            {
                Assert.True(PredatorPortal.GetConnectedState(unit.ID));
                IDeviceInfo info = PredatorPortal.GetDeviceInfo(unit.ID);
                // The serial number and firmware version are read through a cast to DeviceInfo.
                Assert.Equal("P-1001", ((DeviceInfo)info).SerialNumber);
                Assert.Equal(new Version(2, 3), ((DeviceInfo)info).FirmwareVersion);
            }
            finally
            {
                DeviceService.Connections.Close(unit.ID);
            }
        }
    }
}
