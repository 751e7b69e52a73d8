/*
 * Tests WarningGauge by reading the colour it actually paints on screen. The form is placed at the
 * screen origin with the gauge filling it. BarColor copies a single pixel from the gauge's inner
 * bar control. The test binds a registered channel, feeds it samples and polls that pixel until it
 * shows one of the expected colours. Exceptions raised on the UI thread are collected through
 * Application.ThreadException and checked after the run, so an error while painting fails the
 * test.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class WarningGaugeTests
    {
        /// <summary>The colour on screen a few pixels into the gauge's bar.</summary>
        static Color BarColor(WarningGauge gauge)
        {
            // Searches the gauge's child controls recursively by name and takes the first match.
            Control bar = gauge.Controls.Find("panelControl1", true)[0];
            // Sample point 4 px from the bar's left edge at half its height, converted to screen
            // coordinates because CopyFromScreen reads the screen.
            Point at = bar.PointToScreen(new Point(4, bar.Height / 2));
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(at, Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }

        [Fact]
        public void BarShowsWhereTheChannelSitsAgainstItsSafeRange()
        {
            var temp = new ChannelID((SourceTypeID)245, 0, 1);
            ChannelManager.AddAvailableChannel(temp, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Warning Speed", UnitId = Unit.RPM.rpm });
            string errors = null;
            // The handler appends each exception's text, so errors stays null only if none was
            // raised.
            ThreadExceptionEventHandler onError = (s, e) => errors += e.Exception + "\n";
            Application.ThreadException += onError;
            try
            {
                Ui.Run(async () =>
                {
                    // Manual placement at (0, 0) puts the form at a known spot on screen for the
                    // pixel reads.
                    var form = new Form { ClientSize = new Size(300, 60), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
                    var gauge = new WarningGauge { Dock = DockStyle.Fill, Min = new DimensionedQuantity(0, Unit.RPM.rpm), Max = new DimensionedQuantity(100, Unit.RPM.rpm) };
                    form.Controls.Add(gauge);
                    form.Show();
                    // With no channel it paints "No Data" and no bar.
                    form.Refresh();
                    // Colours are compared as ARGB integers, because Color equality also compares
                    // whether a colour is named.
                    Assert.NotEqual(gauge.InsideColor.ToArgb(), BarColor(gauge).ToArgb());

                    // Assigning a channel activates it in ChannelManager; assigning null at the
                    // end deactivates it.
                    gauge.Channel = temp;
                    Assert.True(ChannelManager.IsActivated(temp));
                    async Task<Color> Show(double value)
                    {
                        ChannelManager.AddChannelSample(temp, new Sample(value, HighAccuracyTimer.Now));
                        // Polls up to 20 times, 100 ms apart (about 2 s), and returns the first
                        // pixel matching a known bar colour; otherwise it returns whatever is on
                        // screen then.
                        for (int i = 0; i < 20; i++)
                        {
                            await Task.Delay(100);
                            Color c = BarColor(gauge);
                            if (c.ToArgb() == gauge.BelowMinColor.ToArgb() || c.ToArgb() == gauge.InsideColor.ToArgb() || c.ToArgb() == gauge.AboveMaxColor.ToArgb() || c.ToArgb() == Color.Yellow.ToArgb())
                                return c;
                        }
                        return BarColor(gauge);
                    }
                    Assert.Equal(gauge.InsideColor.ToArgb(), (await Show(50)).ToArgb());
                    // -20 lies below the 0 minimum; the next check shows that 100, equal to the
                    // maximum, already counts as above the range.
                    Assert.Equal(gauge.BelowMinColor.ToArgb(), (await Show(-20)).ToArgb());
                    // Above the range the bar flashes between the above-max colour and yellow.
                    Assert.Contains((await Show(100)).ToArgb(), new[] { gauge.AboveMaxColor.ToArgb(), Color.Yellow.ToArgb() });

                    // Clearing the channel ends its lease.
                    gauge.Channel = null;
                    // Clearing the channel deactivates it again.
                    Assert.False(ChannelManager.IsActivated(temp));
                });
            }
            finally
            {
                Application.ThreadException -= onError;
            }
            // Checked after the handler is removed, so exceptions from the whole run, including
            // teardown, are counted.
            Assert.Null(errors);
        }
    }
}
