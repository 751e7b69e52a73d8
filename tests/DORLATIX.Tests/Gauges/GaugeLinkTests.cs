/*
 * Loads gauge templates onto a shown panel and checks three links between the panel and the rest
 * of the program. The set-point marker follows the load control source. A USB gauge stays with its
 * channel by name when the channel is renumbered. Choosing a fuel rescales an AFR circular gauge
 * but leaves a digital one at its template range. The set-point test runs against a ConnectedDyno,
 * which supplies the drum torque and roller speed channels. Finally blocks put back the load
 * control, the renumbered channel and the fuel.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Gauges.CLGauges;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.LoadControl;
using DORLATIX.Tests.Portal;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    /// <summary>The gauge panel following the load control, the channel list and the fuel.</summary>
    public class GaugeLinkTests
    {
        [Fact]
        public void SetPointMarkerFollowsTheLoadControlSource()
        {
            using (var dyno = new ConnectedDyno())
            {
                // Starting from Off leaves no marker on either gauge before the template loads.
                LoadManager.SetLoadControl(LoadControlSource.Off, 0, 0);
                string path = GaugePanelTests.Template(
                    GaugePanelTests.Gauge(GaugeAddType.Circular, dyno.Channel(CPUChannelValueID.DrumTorqueStar), "0", "500", 0.05f, 0.15f, 0.3f, 0.4f),
                    GaugePanelTests.Gauge(GaugeAddType.HalfCircular, dyno.Channel(CPUChannelValueID.RollerSpeed), "0", "200", 0.5f, 0.15f, 0.3f, 0.3f));
                Ui.Run(async () =>
                {
                    var panel = GaugePanelTests.ShowPanel();
                    panel.LoadGaugeTemplate(path);
                    var torque = panel.Gauges.OfType<CLCircularGauge>().Single();
                    var speed = panel.Gauges.OfType<CLHalfCircularGauge>().Single();
                    try
                    {
                        // Holding torque marks the drum torque gauge at set point 1 (ft-lb), not the speed gauge.
                        LoadManager.SetLoadControl(LoadControlSource.Torque, 120, 120);
                        // The marker appears only after a delay, so the test waits for it before
                        // asserting.
                        await Ui.Until(() => torque.SetPointIndicatorEnabled, 4);
                        Assert.True(torque.SetPointIndicatorEnabled);
                        // The value carries set point 1 in foot-pounds: 120 ft-lb.
                        Assert.Equal(new DimensionedQuantity(120, Unit.Torque.FootPounds), torque.SetPointIndicatorValue);
                        Assert.False(speed.SetPointIndicatorEnabled);

                        // Holding speed moves the marker to the roller speed gauge.
                        LoadManager.SetLoadControl(LoadControlSource.Speed, 35, 35);
                        await Ui.Until(() => speed.SetPointIndicatorEnabled, 4);
                        Assert.True(speed.SetPointIndicatorEnabled);
                        // Only the number is compared for speed, not its unit.
                        Assert.Equal(35, speed.SetPointIndicatorValue.Value);
                        // Switching the source also takes the marker off the torque gauge.
                        Assert.False(torque.SetPointIndicatorEnabled);
                    }
                    finally
                    {
                        // The load control is shared, so it is turned off even when an assertion
                        // fails.
                        LoadManager.SetLoadControl(LoadControlSource.Off, 0, 0);
                    }
                });
            }
        }

        [Fact]
        public void UsbGaugeFollowsItsChannelByNameWhenTheChannelComesBackUnderAnotherNumber()
        {
            var old = new ChannelID(SourceTypeID.USBChannel, 0, 5);
            var other = new ChannelID(SourceTypeID.USBChannel, 0, 6);
            // Both names are supported, so the template binds each gauge to its channel.
            ChannelManager.AddSupported(new[] { new Channel(old, new ChannelInfo { Name = "Boost Pressure" }), new Channel(other, new ChannelInfo { Name = "Oil Pressure" }) });
            string path = GaugePanelTests.Template(GaugePanelTests.Gauge(GaugeAddType.Digital, old, "0", "30", 0.1f, 0.5f, 0.3f, 0.2f),
                GaugePanelTests.Gauge(GaugeAddType.Digital, other, "0", "30", 0.5f, 0.5f, 0.3f, 0.2f));
            Ui.Run(async () =>
            {
                var panel = GaugePanelTests.ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauges = panel.Gauges.OfType<CLDigitalGauge>().ToArray();

                var renumbered = new ChannelID(SourceTypeID.USBChannel, 0, 9);
                // Boost Pressure becomes available under number 9 instead of 5.
                ChannelManager.AddAvailableChannel(renumbered, new ChannelInfo { Name = "Boost Pressure" });
                try
                {
                    // The first gauge has moved to number 9 by name, with no wait before this
                    // check.
                    Assert.Equal(renumbered, gauges[0].Range.Channel);
                    // Oil Pressure was not renumbered, so its gauge keeps number 6.
                    Assert.Equal(other, gauges[1].Range.Channel);
                }
                finally
                {
                    // Removed so that no second Boost Pressure channel is left behind.
                    ChannelManager.RemoveAvailable(new[] { renumbered });
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void ChoosingAFuelRescalesAfrGaugesButNotDigitalOnes()
        {
            // The AirFuelRatio channel type is given explicitly, and both gauges read this
            // channel.
            var afr = new ChannelID((SourceTypeID)244, 0, 1, ChannelTypeID.AirFuelRatio);
            string path = GaugePanelTests.Template(GaugePanelTests.Gauge(GaugeAddType.Circular, afr, "0 7:0", "30 7:0", 0.05f, 0.15f, 0.3f, 0.4f),
                GaugePanelTests.Gauge(GaugeAddType.Digital, afr, "0 7:0", "30 7:0", 0.5f, 0.5f, 0.3f, 0.2f));
            Ui.Run(async () =>
            {
                var panel = GaugePanelTests.ShowPanel();
                panel.LoadGaugeTemplate(path);
                var circular = panel.Gauges.OfType<CLCircularGauge>().Single();
                var digital = panel.Gauges.OfType<CLDigitalGauge>().Single();
                try
                {
                    // A fuel with AFR limits from 10 to 18 and a stoich value of 14.7.
                    ChannelManager.AirFuelType = new AirFuelType { StoichValue = 14.7, MinAfr = 10, MaxAfr = 18 };
                    await Ui.Until(() => circular.Range.Max.Value == 18, 4);
                    // 10..18 with 4 to 25 ticks: whole steps of 2 (5 ticks) and 1 (9 ticks) fit; the smaller wins.
                    Assert.Equal((10.0, 18.0, 9, 0), (circular.Range.Min.Value, circular.Range.Max.Value, circular.Range.Ticks, circular.Range.Precision));
                    // The stoich value becomes the reference, in the gasoline AFR unit.
                    Assert.Equal(new DimensionedQuantity(14.7, Unit.AFR.AfrGasoline), circular.Range.ReferenceValue);
                    // The digital gauge keeps its template maximum of 30.
                    Assert.Equal(30, digital.Range.Max.Value);
                }
                finally
                {
                    // Clearing the fuel restores the shared air-fuel setting for other tests.
                    ChannelManager.AirFuelType = null;
                }
            });
        }
    }
}
