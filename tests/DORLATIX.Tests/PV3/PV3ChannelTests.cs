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
                var rpm = new ChannelID(SourceTypeID.PV, 0, 10, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
                var throttle = new ChannelID(SourceTypeID.PV, 0, 11, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
                try
                {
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
                    ChannelChangedEvent changed = (id, s) => sample.TrySetResult(s);
                    ChannelManager.RegisterForOnChangedEvent(rpm, changed);
                    unit.Stream((10, 3250), (11, 12.5));
                    Assert.Equal(3250, (await sample.Task).UnconvertedValue);
                    await Ui.Until(() => ChannelManager.GetChannelLatestSample(throttle) != null);
                    Assert.Equal(12.5, ChannelManager.GetChannelLatestSample(throttle).UnconvertedValue);
                    ChannelManager.UnregisterForOnChangedEvent(rpm, changed);
                }
                finally
                {
                    unit.Unplug();
                }
                Assert.False(ChannelManager.IsAvailable(rpm));
            });
        }
    }
}
