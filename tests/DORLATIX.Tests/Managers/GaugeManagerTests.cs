/*
 * Drives GaugeManager against a real WinForms gauge container on a shown 800 x 400 form, inside
 * Ui.Run. One test writes a gauge template as XML to a temp file, loads it, checks layout and
 * channel activation, then pushes samples through ChannelManager and waits until the gauges show
 * them, including the digital gauge's range colour and its under-range reading. The others create
 * a gauge directly and set its scale, once by answering the modal customize dialog from a timer
 * and once through SetGaugeMinMax.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DORLATIX.Channels;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Managers.Gauges;
using Xunit;

namespace DORLATIX.Tests.Managers
{
    public class GaugeManagerTests
    {
        /// <summary>
        /// Both channels share a source type and index, so a single GetActivatedValues query covers
        /// both.
        /// </summary>
        static readonly ChannelID Speed = new ChannelID((SourceTypeID)0x7B1, 0, 1);
        static readonly ChannelID Temperature = new ChannelID((SourceTypeID)0x7B1, 0, 2);

        /// <summary>
        /// Every element of the template must be in this namespace for the loader to match it.
        /// </summary>
        static readonly XNamespace Ns = "GaugeTemplateSchema";

        /// <summary>One GaugeSettings element as SaveGaugeTemplate writes it (bounds are fractions of the container).</summary>
        static XElement Gauge(GaugeAddType type, ChannelID channel, float left, float min, float max, int precision, params (int color, float range)[] bands)
        {
            // Caution starts at 80 % and danger at 90 % of the maximum, and the Top, Width and
            // Height fractions are the same for every gauge built here.
            var e = new XElement(Ns + "GaugeSettings",
                new XElement(Ns + "ChannelID", new XElement(Ns + "DeviceType", (ushort)channel.SourceType), new XElement(Ns + "Index", channel.SourceIndex),
                    new XElement(Ns + "ChannelType", (ushort)channel.ChannelType), new XElement(Ns + "DeviceChannel", channel.SourceChannel)),
                new XElement(Ns + "GaugeType", (ushort)type),
                new XElement(Ns + "GaugeBounds", new XElement(Ns + "Left", left), new XElement(Ns + "Top", 0.1), new XElement(Ns + "Width", 0.4), new XElement(Ns + "Height", 0.4)),
                new XElement(Ns + "Title1", type + " gauge"), new XElement(Ns + "Title2", "x"),
                new XElement(Ns + "MinValue", min), new XElement(Ns + "MaxValue", max),
                new XElement(Ns + "Digits", 4), new XElement(Ns + "Precision", precision),
                new XElement(Ns + "CautionRangeStart", max * 0.8), new XElement(Ns + "DangerRangeStart", max * 0.9));
            // Bands fill the four colour slots and three range limits in order; unused colours are
            // written as 0 and unused limits as the maximum, so a gauge without bands has all
            // ranges ending at its top.
            for (int i = 0; i < 4; i++)
                e.Add(new XElement(Ns + ("Color" + (i + 1)), i < bands.Length ? bands[i].color : 0));
            for (int i = 0; i < 3; i++)
                e.Add(new XElement(Ns + ("Range" + (i + 1)), i < bands.Length ? bands[i].range : max));
            e.Add(new XElement(Ns + "TickCount", 11), new XElement(Ns + "TickPrecision", 0));
            return e;
        }

        /// <summary>
        /// The form is shown so the container is laid out at its 800 x 400 client size before any
        /// gauge is placed or bounds are checked.
        /// </summary>
        static CustomDevExGaugeContainer ShownContainer()
        {
            var form = new Form { ClientSize = new Size(800, 400) };
            var container = new CustomDevExGaugeContainer { Dock = DockStyle.Fill };
            form.Controls.Add(container);
            form.Show();
            return container;
        }

        /// <summary>
        /// A new GUID per call keeps each test's file name distinct in the shared temp folder.
        /// </summary>
        internal static string TempFile(string kind) => Path.Combine(Path.GetTempPath(), kind + "-" + Guid.NewGuid().ToString("N") + ".xml");

        [Fact]
        public void GaugesFromATemplateFollowTheirLiveChannels()
        {
            ChannelManager.AddAvailableChannel(Speed, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Speed", Category = "Drum" });
            ChannelManager.AddAvailableChannel(Temperature, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Oil", Category = "Engine" });
            string path = TempFile("gauges");
            // A circular speed gauge with no bands on the left and a digital temperature gauge
            // with three coloured bands (limits 40, 80, 120) on the right.
            new XDocument(new XElement(Ns + "GaugeTemplate",
                Gauge(GaugeAddType.Circular, Speed, 0.05f, 0, 200, 0),
                Gauge(GaugeAddType.Digital, Temperature, 0.55f, 0, 150, 1,
                    (Color.Blue.ToArgb(), 40), (Color.Green.ToArgb(), 80), (Color.Red.ToArgb(), 120)),
                new XElement(Ns + "CustomC3Template", true))).Save(path);
            try
            {
                Ui.Run(async () =>
                {
                    CustomDevExGaugeContainer container = ShownContainer();
                    using (var manager = new GaugeManager(container))
                    {
                        // Loading the template returns true when it succeeds.
                        Assert.True(manager.LoadGaugeTemplate(path));
                        var circular = container.Gauges.OfType<CircularGauge>().Single();
                        var digital = container.Gauges.OfType<DigitalGauge>().Single();
                        // Bounds are the template's fractions of the 800 x 400 container.
                        Assert.Equal(new Rectangle(40, 40, 320, 160), circular.Bounds);
                        Assert.Equal(200, circular.Scales[0].MaxValue);
                        // Gauge index 0 is the circular speed gauge, the first one in the
                        // template.
                        Assert.True(manager.TryGetGaugeChannelID(0, out ChannelID first));
                        Assert.Equal(Speed, first);
                        // Ordering by SourceChannel makes the check independent of the order the
                        // activated channels come back in.
                        Assert.Equal(new[] { Speed, Temperature }, ChannelManager.GetActivatedValues((SourceTypeID)0x7B1, 0).OrderBy(c => c.SourceChannel));

                        // The test sets the manager's active flag directly before any sample is
                        // pushed.
                        manager.active = true;
                        ChannelManager.AddChannelSample(Speed, new Sample(55, HighAccuracyTimer.Now));
                        ChannelManager.AddChannelSample(Temperature, new Sample(42.5, HighAccuracyTimer.Now));
                        // The gauges do not change at once, so the test polls until both show the
                        // new values, with a limit of 5.
                        await Ui.Until(() => circular.Scales[0].Value == 55 && digital.Text == "42.5", 5);
                        Assert.Equal(55, circular.Scales[0].Value);
                        Assert.Equal("42.5", digital.Text);
                        // 42.5 lies between the first and second range limits (40, 80): the second colour.
                        Assert.Equal(Color.Green.ToArgb(), ((SolidBrushObject)digital.AppearanceOn.ContentBrush).Color.ToArgb());

                        // Below the minimum the digital gauge reads UND, greyed.
                        ChannelManager.AddChannelSample(Temperature, new Sample(-3, HighAccuracyTimer.Now));
                        // −3 is below the template's minimum of 0.
                        await Ui.Until(() => digital.Text == "UND", 5);
                        Assert.Equal("UND", digital.Text);
                        Assert.Equal(Color.DarkGray.ToArgb(), ((SolidBrushObject)digital.AppearanceOn.ContentBrush).Color.ToArgb());
                    }
                    // Disposed, the manager no longer keeps the channels active.
                    Assert.Empty(ChannelManager.GetActivatedValues((SourceTypeID)0x7B1, 0));
                });
            }
            finally
            {
                // The template file is removed even when an assertion inside fails.
                File.Delete(path);
            }
        }

        [Fact]
        public void DoubleClickedGaugeTakesTheScaleEnteredAndPinsACautionPastTheEnd()
        {
            Ui.Run(async () =>
            {
                CustomDevExGaugeContainer container = ShownContainer();
                using (var manager = new GaugeManager(container))
                {
                    container.GaugeAddType = GaugeAddType.Circular;
                    // The gauge is created directly at 100, 50, 300 x 300 rather than from a
                    // template.
                    var circular = (CircularGauge)container.CreateNewGauge(new Rectangle(100, 50, 300, 300));
                    // Edit mode is turned on before the double-click, as the test expects it to
                    // open the customize dialog.
                    container.EditMode = true;

                    // The dialog is modal: the user's entries arrive once it shows.
                    string shown = null;
                    // This is the WinForms timer, whose Tick runs on the UI thread; the modal
                    // dialog's message loop keeps it ticking while OnDoubleClick waits.
                    var user = new Timer { Interval = 50 };
                    user.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<FormCustomizeCircularGauge>().FirstOrDefault();
                        // Ticks before the dialog opens do nothing.
                        if (dialog == null)
                            return;
                        // Stopped first so no later tick acts on the dialog again.
                        user.Stop();
                        shown = dialog.Title1;
                        dialog.Min = 10;
                        dialog.Max = 120;
                        dialog.CautionRangeStart = 150;
                        // Clicking OK closes the dialog, which lets OnDoubleClick return.
                        dialog.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "OK").PerformClick();
                    };
                    user.Start();
                    // The point (250, 200) lies inside the gauge's rectangle, which spans 100 to
                    // 400 across and 50 to 350 down.
                    container.OnDoubleClick(container, new MouseEventArgs(MouseButtons.Left, 2, 250, 200, 0));
                    user.Dispose();

                    // A non-null title proves the dialog opened and the timer filled it in.
                    Assert.NotNull(shown);
                    Assert.Equal(10, circular.Scales[0].MinValue);
                    Assert.Equal(120, circular.Scales[0].MaxValue);
                    // A caution start past the maximum is pinned to it.
                    Assert.Equal(120, ((ArcScale)circular.Scales[0]).Ranges[0].StartValue);
                }
            });
        }

        [Fact]
        public void GaugeScaleEndsAtTheMaximumAlsoAboveAZeroMinimum()
        {
            Ui.Run(async () =>
            {
                CustomDevExGaugeContainer container = ShownContainer();
                using (var manager = new GaugeManager(container))
                {
                    container.GaugeAddType = GaugeAddType.Circular;
                    var circular = (CircularGauge)container.CreateNewGauge(new Rectangle(100, 50, 300, 300));

                    // Gauge 0 gets a minimum of 100 and a maximum of 150; the scale must span
                    // exactly that range.
                    manager.SetGaugeMinMax(0, 100, 150);

                    Assert.Equal(100, circular.Scales[0].MinValue);
                    Assert.Equal(150, circular.Scales[0].MaxValue);
                }
            });
        }
    }
}
