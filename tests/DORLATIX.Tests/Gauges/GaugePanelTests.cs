/*
 * Tests the gauge panel in a real window. Each test writes a gauge template XML file with Template
 * and Gauge, then shows an InputPanel filling an 800x600 form through ShowPanel. It loads the
 * template into the panel and then feeds channel samples, sets gauge values directly, or passes
 * mouse and key input as the window would. ChannelManager is static and shared by every test, so
 * each test registers its own channel numbers. The asynchronous work runs inside Ui.Run, and
 * Ui.Until waits on a condition that the panel's own updates must make true before the test reads
 * the gauge.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Gauges.CLGauges;
using DORLATIX.Tests.Managers;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class GaugePanelTests
    {
        /// <summary>A gauge template as SaveGaugeTemplate writes it, one GaugeSettings per gauge.</summary>
        internal static string Template(params XElement[] gauges)
        {
            // Each call writes a fresh temp file, so no two tests share a layout file; the root
            // GaugeTemplate element holds the given GaugeSettings elements in argument order.
            string path = GaugeManagerTests.TempFile("gauges");
            new XDocument(new XElement("GaugeTemplate", gauges)).Save(path);
            return path;
        }

        /// <summary>
        /// Same as the overload below, with TickCount fixed at 11.
        /// </summary>
        internal static XElement Gauge(GaugeAddType type, ChannelID channel, string min, string max, float left, float top, float width, float height, params (int color, string range)[] breakpoints) =>
            Gauge(type, channel, min, max, 11, left, top, width, height, breakpoints);

        /// <summary>
        /// Builds one GaugeSettings element. When channel is null the ChannelID element is left out
        /// entirely, so the gauge loads with no channel. Titles, Digits -1, Precision 0 and
        /// PinMinMax true are the same for every gauge built here.
        /// </summary>
        internal static XElement Gauge(GaugeAddType type, ChannelID channel, string min, string max, int ticks, float left, float top, float width, float height, params (int color, string range)[] breakpoints)
        {
            var settings = new XElement("GaugeSettings");
            // The ChannelID parts are written as numbers (the enum fields cast to uint and
            // ushort), the form the loader reads back.
            if (channel != null)
                settings.Add(new XElement("ChannelID", new XElement("DeviceType", (uint)channel.SourceType), new XElement("Index", channel.SourceIndex),
                    new XElement("ChannelType", (ushort)channel.ChannelType), new XElement("DeviceChannel", channel.SourceChannel)));
            settings.Add(new XElement("GaugeType", (int)type),
                new XElement("GaugeBounds", new XElement("Left", left), new XElement("Top", top), new XElement("Width", width), new XElement("Height", height)),
                new XElement("Title1", "T"), new XElement("Title2"), new XElement("MinValue", min), new XElement("MaxValue", max),
                new XElement("Digits", -1), new XElement("Precision", 0), new XElement("TickCount", ticks), new XElement("PinMinMax", true));
            // Breakpoints are numbered from 1: two breakpoints give Color1, Range1, Color2,
            // Range2, with each colour as an ARGB integer and each range as a quantity string.
            int i = 1;
            foreach (var (color, range) in breakpoints)
            {
                settings.Add(new XElement("Color" + i, color), new XElement("Range" + i, range));
                i++;
            }
            return settings;
        }

        /// <summary>Passes mouse and keyboard input to the panel as the window would.</summary>
        internal class InputPanel : CLGaugePanel
        {
            /// <summary>
            /// Calls the protected handlers directly, so no real mouse or focus is needed; a press
            /// reports one click.
            /// </summary>
            public void Down(int x, int y, MouseButtons button = MouseButtons.Left) => OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
            /// <summary>
            /// A move reports the left button as held with no click, so a sequence of Down, Move
            /// and Up reads as a left-button drag.
            /// </summary>
            public void Move(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
            public void Up(int x, int y) => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            /// <summary>
            /// Modifiers travel in the same Keys value, e.g. Keys.Left | Keys.Shift.
            /// </summary>
            public void Key(Keys keys) => OnKeyDown(new KeyEventArgs(keys));
        }

        /// <summary>
        /// The form is shown so the panel has a handle and runs its updates; docking makes the
        /// panel 800x600, which the edit-mode test relies on for its pixel coordinates.
        /// </summary>
        internal static InputPanel ShowPanel()
        {
            var form = new Form { ClientSize = new Size(800, 600) };
            var panel = new InputPanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            form.Show();
            // A host clears the panel (keeping its indicator lamps) before it loads a layout.
            panel.ClearGauges();
            return panel;
        }

        [Fact]
        public void PanelShowsTheLatestSampleOfEachGaugesChannel()
        {
            // Channel number 1 under this source is used by no other test in this class, as the
            // shared registry requires.
            var rpm = new ChannelID((SourceTypeID)241, 0, 1);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Engine Speed", UnitId = Unit.RPM.rpm });
            string path = Template(Gauge(GaugeAddType.Circular, rpm, "0", "8000", 0.1f, 0.1f, 0.4f, 0.5f));
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauge = panel.Gauges.OfType<CLCircularGauge>().Single();

                // The sample is stamped now, so it is inside the gauge timeout that the next test
                // steps past.
                ChannelManager.AddChannelSample(rpm, new Sample(3500, HighAccuracyTimer.Now));
                // The value reaches the gauge through the panel's own update, not on this call, so
                // the test waits for it before asserting.
                await Ui.Until(() => gauge.Value.Value == 3500, 4);
                Assert.Equal(3500, gauge.Value.Value);
                // Loading a gauge bound to a channel is enough to activate that channel.
                Assert.True(ChannelManager.IsActivated(rpm));
            });
        }
    

        [Fact]
        public void StaleOrMissingSamplesBlankTheGauge()
        {
            var rpm = new ChannelID((SourceTypeID)241, 0, 2);
            // This channel is never added as available, so its gauge has nothing to show.
            var gone = new ChannelID((SourceTypeID)241, 0, 3);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Stale Speed", UnitId = Unit.RPM.rpm });
            string path = Template(Gauge(GaugeAddType.Digital, rpm, "0", "8000", 0.1f, 0.1f, 0.3f, 0.2f),
                Gauge(GaugeAddType.Digital, gone, "0", "8000", 0.5f, 0.1f, 0.3f, 0.2f));
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauges = panel.Gauges.OfType<CLDigitalGauge>().ToArray();
                // Both gauges start at 10 so that a later NaN shows the panel's update blanked
                // them, not an initial state.
                gauges[0].Value = new DimensionedQuantity(10, Unit.RPM.rpm);
                gauges[1].Value = new DimensionedQuantity(10, Unit.RPM.rpm);

                // A sample older than the gauge timeout is not shown; nor is anything for a channel that is not available.
                ChannelManager.AddChannelSample(rpm, new Sample(4200, HighAccuracyTimer.Now - TimeSpan.FromMilliseconds(ChannelManager.DefaultGaugeTimeoutMillis + 1000)));
                // Waits for both blanks together: the stale sample for the first gauge and the
                // missing channel for the second.
                await Ui.Until(() => double.IsNaN(gauges[0].Value.Value) && double.IsNaN(gauges[1].Value.Value), 4);
                Assert.True(double.IsNaN(gauges[0].Value.Value));
                Assert.True(double.IsNaN(gauges[1].Value.Value));
            });
        }

        [Fact]
        public void GaugesClampToTheirRangeAndKeepExtremesOnlyWhileLogging()
        {
            // None of these gauges has a channel, and the assertions below read each value right
            // after setting it without awaiting, so the panel's updates, which blank channel-less
            // gauges, cannot run in between.
            string path = Template(Gauge(GaugeAddType.Circular, null, "0 2:0", "8000 2:0", 0.05f, 0.15f, 0.3f, 0.4f),
                Gauge(GaugeAddType.StateIndicator, null, "0 2:0", "8000 2:0", 0.4f, 0.15f, 0.15f, 0.2f, (Color.Green.ToArgb(), "0 2:0"), (Color.Red.ToArgb(), "5000 2:0")),
                Gauge(GaugeAddType.Graph, null, "0 2:0", "8000 2:0", 0.6f, 0.15f, 0.3f, 0.3f));
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var circular = panel.Gauges.OfType<CLCircularGauge>().Single();
                // A StateIndicator entry loads as a CLLedGauge; the exact type check leaves out
                // any subclass of CLLedGauge that the panel also holds.
                var led = panel.Gauges.OfType<CLLedGauge>().Single(g => g.GetType() == typeof(CLLedGauge));
                var graph = panel.Gauges.OfType<CLGraphGauge>().Single();
                DimensionedQuantity Rpm(double v) => new DimensionedQuantity(v, Unit.RPM.rpm);

                // Values beyond the range stop at its ends.
                circular.Value = Rpm(9000);
                // 9000 is above the 8000 maximum, so the value stops at 8000; -50 below likewise
                // stops at the 0 minimum.
                Assert.Equal(8000, circular.Value.Value);
                graph.Value = Rpm(-50);
                Assert.Equal(0, graph.Value.Value);

                // Extremes are kept only while logging.
                circular.Value = Rpm(2000);
                // A value set while not logging leaves the extremes unset.
                Assert.False(circular.MaxValueSeen.IsSet);
                ChannelManager.Logging = true;
                try
                {
                    // Of 3000, 6500, 1500 and 4000, the smallest is 1500 and the largest 6500.
                    foreach (var v in new[] { 3000.0, 6500, 1500, 4000 })
                        circular.Value = Rpm(v);
                    Assert.Equal(1500, circular.MinValueSeen.Value);
                    Assert.Equal(6500, circular.MaxValueSeen.Value);
                }
                finally
                {
                    // Logging is shared static state, so it is turned off again even when an
                    // assertion above fails.
                    ChannelManager.Logging = false;
                }

                // The lamp lights in the colour of the last breakpoint reached: a zero threshold needs more than zero, a positive one is reached at equality.
                var lamp = typeof(CLLedGauge).GetProperty("CurrentColor", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var on = typeof(CLLedGauge).GetProperty("IsOn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                led.Value = Rpm(0);
                Assert.False((bool)on.GetValue(led));
                // 10 is above the zero threshold, so the lamp lights in that breakpoint's green.
                led.Value = Rpm(10);
                Assert.True((bool)on.GetValue(led));
                Assert.Equal(Color.Green, lamp.GetValue(led));
                // 5000 equals the red threshold and so reaches it.
                led.Value = Rpm(5000);
                Assert.Equal(Color.Red, lamp.GetValue(led));
                // Gives the async lambda an await, as Ui.Run takes an async delegate.
                await Task.Yield();
            });
        }

        [Fact]
        public void ClickOnACircularDialGivesTheValueItsNeedleShowsThere()
        {
            string path = Template(Gauge(GaugeAddType.Circular, null, "0 2:0", "8000 2:0", 0.05f, 0.15f, 0.3f, 0.4f));
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauge = panel.Gauges.OfType<CLCircularGauge>().Single();
                DimensionedQuantity clicked = DimensionedQuantity.Empty;
                // The handler keeps the last clicked value, so it stays Empty if the press misses
                // the gauge.
                gauge.RangeClicked += (s, e) => clicked = e.ClickedValue;
                // Straight above the centre lies the middle of the 300° sweep.
                panel.Down((int)(gauge.Location.X + gauge.Width / 2), (int)(gauge.Location.Y + gauge.Height / 4));
                Assert.Equal(4000, clicked.Value, 0);
                await Task.Yield();
            });
        }

        [Fact]
        public void EditModeAddsMovesDuplicatesAndDeletesGauges()
        {
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                // The kind chosen here decides what a drag in edit mode adds.
                panel.GaugeAddType = GaugeAddType.Digital;
                // The count starts with the indicator lamps that ClearGauges keeps, so the checks
                // below compare against it rather than zero.
                int indicators = panel.Gauges.Count;

                // Outside edit mode a drag over empty space adds nothing.
                panel.Down(100, 300); panel.Move(300, 380); panel.Up(300, 380);
                Assert.Equal(indicators, panel.Gauges.Count);

                panel.EditMode = true;
                // A drag from (100, 300) to (300, 380) gives the new gauge left 100, top 300,
                // width 200 and height 80.
                panel.Down(100, 300); panel.Move(300, 380); panel.Up(300, 380);
                var added = Assert.IsType<CLDigitalGauge>(panel.Gauges.Last());
                Assert.Equal(new RectangleF(100, 300, 200, 80), added.Rect);
                // The gauge just added becomes the selection, which the key presses below act on.
                Assert.Same(added, panel.SelectedGauge);
                // The new gauge has no channel yet: the panel's updates blank it rather than fail.
                await Ui.Until(() => double.IsNaN(added.Value.Value), 4);
                Assert.True(double.IsNaN(added.Value.Value));

                // Dragging the gauge by its middle moves it by the mouse's travel.
                panel.Down(200, 340); panel.Move(260, 360); panel.Up(260, 360);
                // The mouse travelled (60, 20), so the gauge at (100, 300) moves to (160, 320).
                Assert.Equal(new PointF(160, 320), added.Location);

                // Shift+arrow moves 10 px; Shift+D duplicates 10 px down and right; Delete removes, undo brings back.
                panel.Key(Keys.Left | Keys.Shift);
                // Shift+Left takes 10 px off X: 160 becomes 150.
                Assert.Equal(new PointF(150, 320), added.Location);
                panel.Key(Keys.D | Keys.Shift);
                var copy = Assert.IsType<CLDigitalGauge>(panel.SelectedGauge);
                Assert.NotSame(added, copy);
                // The copy sits 10 px right of and below (150, 320), at (160, 330), and is
                // selected in place of the original.
                Assert.Equal(new PointF(160, 330), copy.Location);
                // Delete removes the selected gauge, which is now the copy.
                panel.Key(Keys.Delete);
                Assert.DoesNotContain(copy, panel.Gauges);
                Assert.True(panel.TemplateEdited);
                // UndoGaugeDelete returns true when it has restored a gauge.
                Assert.True(panel.UndoGaugeDelete());
                Assert.Contains(copy, panel.Gauges);
                await Task.Yield();
            });
        }
    

        [Fact]
        public void SavedLayoutLoadsBackTheSameGauges()
        {
            // This channel uses device index 1 and number 4, so it clashes with no other test's
            // channel.
            var rpm = new ChannelID((SourceTypeID)241, 1, 4);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Saved Speed", UnitId = Unit.RPM.rpm });
            // The linear gauge has 7 ticks and breakpoints at 0 and 6000; the half-circular gauge
            // has no channel.
            string path = Template(Gauge(GaugeAddType.LinearHorizontal, rpm, "0", "8000", 7, 0.1f, 0.5f, 0.4f, 0.2f, (Color.Green.ToArgb(), "0"), (Color.Red.ToArgb(), "6000")),
                Gauge(GaugeAddType.HalfCircular, null, "10 7:0", "20 7:0", 0.55f, 0.1f, 0.4f, 0.3f));
            string saved = GaugeManagerTests.TempFile("gauges");
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var half = panel.Gauges.OfType<CLHalfCircularGauge>().Single();
                // The reference value is set in a different unit from the rpm channel so the round
                // trip must keep both the value and the unit.
                half.Range.ReferenceValue = new DimensionedQuantity(14.7, Unit.AFR.AfrGasoline);
                // The panel's own lamps are left out of the file; a gauge moved in edit mode is saved where it now is.
                panel.EditMode = true;
                panel.SelectedGauge = half;
                // Shift+Down moves the selected half-circular gauge 10 px down, so the saved
                // position differs from the template's.
                panel.Key(Keys.Down | Keys.Shift);
                panel.SaveGaugeTemplate(saved, false);
                // The gauges are captured after the move; TemplateIgnore filters out the panel's
                // lamps, which the file does not hold.
                var before = panel.Gauges.Where(g => !g.TemplateIgnore).ToArray();

                // The second panel has the same 800x600 size as the first, so pixel rectangles can
                // be compared directly.
                var again = ShowPanel();
                again.LoadGaugeTemplate(saved);
                var after = again.Gauges.Where(g => !g.TemplateIgnore).ToArray();
                // Matching the type sequence also checks that loading keeps the gauges' order,
                // which the index-by-index loop below depends on.
                Assert.Equal(before.Select(g => g.GetType()), after.Select(g => g.GetType()));
                for (int i = 0; i < before.Length; i++)
                {
                    Assert.Equal(before[i].Rect, after[i].Rect);
                    Assert.Equal(before[i].Range.Channel, after[i].Range.Channel);
                    Assert.Equal(before[i].Range.Min, after[i].Range.Min);
                    Assert.Equal(before[i].Range.Max, after[i].Range.Max);
                    // Units are compared by reference, so the loaded quantity must carry the same
                    // Unit instance, not just an equal value.
                    Assert.Same(before[i].Range.Min.StorageUnit, after[i].Range.Min.StorageUnit);
                    Assert.Equal(before[i].Range.Ticks, after[i].Range.Ticks);
                    Assert.Equal(before[i].Range.Breakpoints.Select(b => (b.Value, b.Color.ToArgb())), after[i].Range.Breakpoints.Select(b => (b.Value, b.Color.ToArgb())));
                }
                Assert.Equal(new DimensionedQuantity(14.7, Unit.AFR.AfrGasoline), after.OfType<CLHalfCircularGauge>().Single().Range.ReferenceValue);
                // The linear gauge's breakpoints come back as 0 and 6000, in that order.
                Assert.Equal(new[] { 0.0, 6000 }, after.OfType<CLLinearGauge>().Single().Range.Breakpoints.Select(b => b.Value.Value));
                await Task.Yield();
            });
        }
    }
}
