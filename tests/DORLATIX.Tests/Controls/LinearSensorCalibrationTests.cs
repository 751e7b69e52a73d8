using System.Threading.Tasks;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Dialogs;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class LinearSensorCalibrationTests
    {
        static readonly ChannelID Volts = new ChannelID((SourceTypeID)221, 0, 1);

        [Fact]
        public void AutoSetRecordsTheLowestAndHighestVoltageSeen()
        {
            ChannelManager.AddAvailableChannel(Volts, new ChannelInfo { Name = "TPS Volts" });
            var other = new ChannelID((SourceTypeID)221, 0, 2);
            ChannelManager.AddAvailableChannel(other, new ChannelInfo { Name = "Other" });
            Ui.Run(async () =>
            {
                var form = new FormLinearSensorCalibration { VoltageChannel = Volts };
                form.Show();
                await Task.Delay(50);
                // The dialog opens in manual mode: samples move only the current-voltage marker.
                ChannelManager.AddChannelSample(Volts, new Sample(2.0, HighAccuracyTimer.Now));
                await Task.Delay(50);
                Assert.Equal(2.0, form.CurrentVoltage);
                Assert.True(double.IsNaN(form.MinSeenVoltage));

                form.AutoSetMode = true;
                // Samples come apart, as from a device (the dialog takes the current voltage on its UI thread).
                foreach (double v in new[] { 1.2, 0.5, 4.1, 3.0 })
                {
                    ChannelManager.AddChannelSample(Volts, new Sample(v, HighAccuracyTimer.Now));
                    await Task.Delay(20);
                }
                ChannelManager.AddChannelSample(other, new Sample(9.0, HighAccuracyTimer.Now));
                await Task.Delay(100);

                Assert.Equal(0.5, form.MinSeenVoltage);
                Assert.Equal(4.1, form.MaxSeenVoltage);
                Assert.Equal(4.1, form.WotVoltage);
                Assert.Equal(0.5, form.ClosedVoltage);
                // An inverse sensor reads its lowest voltage at wide-open throttle.
                form.Inverse = true;
                Assert.Equal(0.5, form.WotVoltage);
                form.Close();
            });
        }
    }
}
