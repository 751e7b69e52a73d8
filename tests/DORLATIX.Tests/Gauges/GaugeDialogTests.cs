/*
 * Loads a template with one horizontal linear RPM gauge whose range starts green at 0 and turns
 * red at 6000, then edits it through FormLinearRangeGaugeProperties. Closing with OK writes the
 * checked rows as breakpoints in row order and drops a checked row with no value. All breakpoints
 * are stored in the channel's rpm unit. Closing with Cancel restores the breakpoints the dialog
 * opened with, even though edits show on the gauge at once. The template and panel come from
 * GaugePanelTests helpers.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Gauges.CLGauges;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class GaugeDialogTests
    {
        /// <summary>
        /// Finds a named control anywhere in the form. Single fails if the name is missing or
        /// repeated.
        /// </summary>
        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        [Fact]
        public void LinearGaugeDialogWritesTheCheckedBreakpointsAndCancelPutsTheRangeBack()
        {
            var rpm = new ChannelID((SourceTypeID)243, 0, 1);
            // The unit registered here is the one every breakpoint's StorageUnit must match below.
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Dialog Speed", UnitId = Unit.RPM.rpm });
            // The two colour and value pairs become the gauge's breakpoints: green at 0 and red at
            // 6000.
            string path = GaugePanelTests.Template(GaugePanelTests.Gauge(GaugeAddType.LinearHorizontal, rpm, "0", "8000", 0.1f, 0.5f, 0.4f, 0.2f,
                (Color.Green.ToArgb(), "0"), (Color.Red.ToArgb(), "6000")));
            Ui.Run(async () =>
            {
                var panel = GaugePanelTests.ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauge = panel.Gauges.OfType<CLLinearGauge>().Single();

                var dialog = new FormLinearRangeGaugeProperties(gauge);
                dialog.Show();
                await Task.Yield();
                // The dialog opens on the gauge's rows: start colour, row 2 checked at 6000.
                Assert.Equal(Color.Red, Find<ColorPickEdit>(dialog, "colorPickEdit2").Color);
                Assert.True(Find<CheckEdit>(dialog, "checkEditEnable2").Checked);
                Find<ColorPickEdit>(dialog, "colorPickEdit3").Color = Color.Orange;
                // Row 3 gets a new breakpoint: orange at 7000.
                Find<TextEdit>(dialog, "textEditRangeValue3").Text = "7000";
                Find<CheckEdit>(dialog, "checkEditEnable3").Checked = true;
                // A checked row left blank is dropped.
                Find<CheckEdit>(dialog, "checkEditEnable4").Checked = true;
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();

                // The expected array infers (double, Color), so 6000 and 7000 compare as doubles.
                Assert.Equal(new[] { (0.0, Color.Green), (6000, Color.Red), (7000, Color.Orange) },
                    gauge.Range.Breakpoints.Select(b => (b.Value.Value, b.Color)).ToArray());
                Assert.All(gauge.Range.Breakpoints, b => Assert.Same(Unit.RPM.rpm, b.Value.StorageUnit));

                // Edits show on the gauge at once, but Cancel restores the range the dialog opened with.
                var kept = gauge.Range.Breakpoints.ToArray();
                dialog = new FormLinearRangeGaugeProperties(gauge);
                dialog.Show();
                await Task.Yield();
                Find<CheckEdit>(dialog, "checkEditEnable2").Checked = false;
                // Unchecking row 2 takes the 6000 breakpoint off the gauge at once, leaving 2.
                Assert.Equal(2, gauge.Range.Breakpoints.Count);
                dialog.DialogResult = DialogResult.Cancel;
                dialog.Close();
                // Compared as value and colour pairs rather than as the same objects.
                Assert.Equal(kept.Select(b => (b.Value, b.Color)), gauge.Range.Breakpoints.Select(b => (b.Value, b.Color)));
            });
        }
    }
}
