/*
 * Plugs in a unit whose vehicle has two ECU channels and checks that ChannelManager lists them
 * with their names and units. It also checks that streamed values, both the ECU's and the unit's
 * own, arrive as samples. The test waits for availability and for samples because both arrive
 * after the plug, not during it. Unplugging in the finally block takes the ECU channels away
 * again.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.PV3;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV3
{
    public class PV3ChannelTests
    {
        [Fact]
        public void ConnectedEcusChannelsStreamIntoTheChannelManager()
        {
            Ui.Run(async () =>
            {
                // The channel info is read on the UI thread, which the program always has a window on.
                new Form().Show();
                PV3Vehicle vehicle = PV3Bench.NewVehicle();
                PV3Unit unit = PV3Bench.NewUnit(vehicle);
                PV3Device device = await PV3Bench.Plug(unit);
                // ECU channel Id 10 maps to channel number 10 of the PV source at index 0, in the
                // live file.
                var rpm = new ChannelID(SourceTypeID.PV, 0, 10, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
                var throttle = new ChannelID(SourceTypeID.PV, 0, 11, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
                try
                {
                    // The ECU channels may become available only after the device connects, so the
                    // test waits for them before reading anything.
                    await Ui.Until(() => ChannelManager.IsAvailable(rpm));
                    Assert.Equal(vehicle.Vin, device.GetConnectedVIN());
                    Assert.Equal("TC-0042", device.GetConnectedTuneCompat());
                    Assert.Contains("TC-0042", ChannelManager.GetTuneCompatsSeen());
                    ChannelInfo info = ChannelManager.GetAvailableChannel(rpm).Info;
                    Assert.Equal("Engine Speed", info.Name);
                    Assert.Equal(new UnitID(2, 0), info.UnitId);
                    Assert.Null(ChannelManager.GetAvailableChannel(throttle).Info.UnitId);
                    Assert.Equal(2, device.GetChannelInfo().Count());

                    var sample = new TaskCompletionSource<Sample>();
                    // TrySetResult keeps later samples on the same channel from throwing once the
                    // first one has completed the task.
                    ChannelChangedEvent changed = (id, s) => sample.TrySetResult(s);
                    ChannelManager.RegisterForOnChangedEvent(rpm, changed);
                    // The unit's own channels (wideband AFRs, sensor ready, belt temperature) come in the same packets.
                    unit.Stream((10, 3250), (11, 12.5), (1, 13.2), (2, 14.6), (3, 1), (5, 41.5));
                    Assert.Equal(3250, (await sample.Task).UnconvertedValue);
                    await Ui.Until(() => ChannelManager.GetChannelLatestSample(PV3ChannelProvider.BeltTemperatureID) != null);
                    Assert.Equal(new[] { 12.5, 13.2, 14.6, 1, 41.5 }, new[] { throttle, PV3ChannelProvider.WidebandAFROneID, PV3ChannelProvider.WidebandAFRTwoID,
                        PV3ChannelProvider.SensorOneReadyID, PV3ChannelProvider.BeltTemperatureID }.Select(id => ChannelManager.GetChannelLatestSample(id).UnconvertedValue));
                    Assert.Equal("Air Fuel Ratio 1", ChannelManager.GetAvailableChannel(PV3ChannelProvider.WidebandAFROneID).Info.Name);
                    ChannelManager.UnregisterForOnChangedEvent(rpm, changed);
                }
                finally
                {
                    unit.Unplug();
                }
                // Unplugging takes the ECU channels out of the available set.
                Assert.False(ChannelManager.IsAvailable(rpm));
            });
        }
    }
}
