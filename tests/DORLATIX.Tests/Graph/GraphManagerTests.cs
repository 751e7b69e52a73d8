/*
 * Tests GraphManager driving a CustomPeGraph in a shown form. Logged runs are built in memory as
 * CsvLogfile objects, one sample a second, and added to the shared ChannelManager registry.
 * Channels are placed with SetYChannel and SetXChannel, then ManualPutChannelsOnGraph plots them.
 * The assertions read the plotted points from PeData, where double.MaxValue marks an empty point,
 * along with the axis bounds, the axis labels and CSV exports. Subset gives the subset index of a
 * run's trace, and PixelAt turns an X value into a pixel for simulated presses. Each test disposes
 * its manager in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Controls.Graph;
using DORLATIX.Controls.Managers.Graph;
using DORLATIX.Files.LogFiles;
using Xunit;

namespace DORLATIX.Tests.Graph
{
    public class GraphManagerTests
    {
        /// <summary>Passes mouse and key input to the graph as the window would.</summary>
        class TestGraph : CustomPeGraph
        {
            /// <summary>
            /// Calls the protected handlers directly so tests can press and type without real
            /// input.
            /// </summary>
            public void Press(MouseButtons button, int x, int y) => OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
            public void Key(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        // A source no device uses; each test has its own channel numbers, as the registry is shared.
        const SourceTypeID Source = (SourceTypeID)0x7A0;

        /// <summary>
        /// All test channels share one source and device index 0 and differ only by number.
        /// </summary>
        static ChannelID Id(uint number) => new ChannelID(Source, 0, number);

        /// <summary>A logged run (one sample a second) opened in the channel registry, as the program opens a log.</summary>
        internal static BaseLogfile OpenRun(string fileName, params (ChannelID id, string name, double[] values)[] channels)
        {
            // Run only builds the log; AddFile registers it in ChannelManager, after which its
            // FileIndex is used to address its channels.
            BaseLogfile log = Run(fileName, channels);
            ChannelManager.AddFile(log);
            return log;
        }

        static BaseLogfile Run(string fileName, params (ChannelID id, string name, double[] values)[] channels)
        {
            // Each channel's Times and Values are parallel lists, sample i stamped i seconds after
            // a fixed start.
            var log = new CsvLogfile { FileName = fileName, Title = "Pull 1" };
            var start = new DateTime(2026, 12, 14, 10, 0, 0);
            foreach (var (id, name, values) in channels)
            {
                // The logged channel is tied to its ChannelID by that ID's string form.
                var logged = new LoggedChannel { Id = id.ToString(), Name = name };
                for (int i = 0; i < values.Length; i++)
                {
                    logged.Times.Add(start.AddSeconds(i));
                    logged.Values.Add(values[i]);
                }
                log.Channels.Add(logged);
            }
            return log;
        }

        /// <summary>A run's channel, as the channel menu offers it in analysis mode.</summary>
        static ChannelID InRun(ChannelID id, BaseLogfile run) => new ChannelID(id) { FileIndex = run.FileIndex };

        /// <summary>
        /// The form is shown so the graph has a handle and a real plot area; OpenLogs tells the
        /// manager which runs it may plot.
        /// </summary>
        static (Form form, TestGraph graph, GraphManager manager) Show(params BaseLogfile[] runs)
        {
            var form = new Form { Width = 800, Height = 600 };
            var graph = new TestGraph { Dock = DockStyle.Fill };
            form.Controls.Add(graph);
            form.Show();
            var manager = new GraphManager(graph) { OpenLogs = runs.ToList() };
            return (form, graph, manager);
        }

        /// <summary>The subset an axis slot's trace of a run is drawn in (one per run and axis, plus a spare per axis).</summary>
        static int Subset(int axis, byte fileIndex)
        {
            // Each axis has one subset per used file index plus a spare. With two used indexes the
            // stride is 3, so axis 1 and the second file give 1 * 3 + 1 = 4.
            List<byte> used = ChannelManager.GetUsedFileIndexes();
            return axis * (used.Count + 1) + used.IndexOf(fileIndex);
        }

        static List<(double x, double y)> Trace(CustomPeGraph graph, int subset)
        {
            var points = new List<(double, double)>();
            // Scans every point slot; slots whose Y is double.MaxValue hold no data and are
            // skipped.
            for (int p = 0; p < graph.PeData.Points; p++)
            {
                if (graph.PeData.Yii[subset, p] != double.MaxValue)
                    points.Add((graph.PeData.Xii[subset, p], graph.PeData.Yii[subset, p]));
            }
            return points;
        }

        /// <summary>The pixel of the plot at an X value (the first graph's X range over its axis rectangle).</summary>
        static int PixelAt(CustomPeGraph graph, double x)
        {
            // The working axis is set to 0 first so that GetRectAxis returns the first graph's
            // plot rectangle.
            graph.PeGrid.WorkingAxis = 0;
            var r = graph.PeFunction.GetRectAxis();
            AxisBounds b = graph.AxisBounds[0];
            // A linear map from the axis range to pixels: with MinX 17 and MaxX 53, x = 35 lands
            // at r.Left + r.Width / 2.
            return r.Left + (int)Math.Round((x - b.MinX) * r.Width / (b.MaxX - b.MinX));
        }

        [Fact]
        public void LoggedRunChannelIsPlottedAgainstTimeAndAgainstAnotherChannel()
        {
            Ui.Run(async () =>
            {
                var power = Id(1);
                var speed = Id(2);
                var run = OpenRun("run1.csv", (power, "Power", new[] { 10.0, 40, 80, 60 }), (speed, "Speed", new[] { 20.0, 30, 45, 50 }));
                var (form, graph, manager) = Show(run);
                try
                {
                    // The channel is addressed through the run's FileIndex, so it is this run's
                    // logged data that is plotted.
                    manager.SetYChannel(0, InRun(power, run));
                    manager.ManualPutChannelsOnGraph();

                    // Time on X in milliseconds from the run's start.
                    Assert.Equal(new[] { (0.0, 10.0), (1000.0, 40.0), (2000.0, 80.0), (3000.0, 60.0) }, Trace(graph, Subset(0, run.FileIndex)));
                    // Axis labels are read for the working axis, so it is selected before the
                    // label is checked.
                    graph.PeGrid.WorkingAxis = 0;
                    Assert.Equal("Power", graph.PeString.YAxisLabel);

                    // With an X channel each Y sample is drawn at the X channel's value at its time.
                    manager.SetXChannel(InRun(speed, run));
                    manager.ManualPutChannelsOnGraph();
                    // Each power sample is paired with the speed sample at the same time: 10 at
                    // speed 20, 40 at 30, 80 at 45 and 60 at 50.
                    Assert.Equal(new[] { (20.0, 10.0), (30.0, 40.0), (45.0, 80.0), (50.0, 60.0) }, Trace(graph, Subset(0, run.FileIndex)));
                    Assert.Equal("Speed", graph.PeString.XAxisLabel);

                    // The axes take the data's range plus 10%; Y starts at 0 when its minimum does not go below.
                    manager.AutoScaleAxes();
                    // X data spans 20..50, a span of 30, and 10% of it widens the axis to 17..53;
                    // Y spans 10..80, a span of 70, which gives 3..87.
                    Assert.Equal(17, graph.AxisBounds[0].MinX, 6);
                    Assert.Equal(53, graph.AxisBounds[0].MaxX, 6);
                    Assert.Equal(3, graph.AxisBounds[0].MinY, 6);
                    Assert.Equal(87, graph.AxisBounds[0].MaxY, 6);
                }
                finally
                {
                    manager.Dispose();
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void LiveChannelIsTracedAsItsSamplesArrive()
        {
            Ui.Run(async () =>
            {
                var rpm = Id(10);
                // A live channel only needs to be available; no log file is involved.
                ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { Name = "Engine Speed" });
                var (form, graph, manager) = Show();
                try
                {
                    manager.SetYChannel(0, rpm);
                    // Switching to live mode activates the Y channel, and switching back to replay
                    // below deactivates it.
                    manager.ChannelDisplayMode = GraphChannelMode.ModeLive;
                    Assert.True(ChannelManager.IsActivated(rpm));

                    var t0 = DateTime.Now;
                    async Task Feed(double value, DateTime time, int point)
                    {
                        ChannelManager.AddChannelSample(rpm, new Sample(value, time));
                        // Waits until the given point slot of subset 0 has been filled by the live
                        // update.
                        await Ui.Until(() => graph.PeData.Yii[0, point] != double.MaxValue, 5);
                    }
                    await Feed(1000, t0, 0);
                    // The second sample is 10 s after the first, so its X is 10000 ms.
                    await Feed(3000, t0.AddSeconds(10), 1);

                    // X is the time since the trace began; the newest value goes through the live filter,
                    // which at level 0 follows a sample 10 s on almost exactly.
                    Assert.Equal(0, graph.PeData.Xii[0, 0]);
                    Assert.Equal(1000, graph.PeData.Yii[0, 0]);
                    Assert.Equal(10000, graph.PeData.Xii[0, 1], 6);
                    Assert.InRange(graph.PeData.Yii[0, 1], 2998, 3000);
                    // Only two samples were fed, so the third slot is still empty.
                    Assert.Equal(double.MaxValue, graph.PeData.Yii[0, 2]);
                    // The axes follow the live extremes.
                    Assert.Equal(0, graph.AxisBounds[0].MinX);
                    Assert.Equal(10000, graph.AxisBounds[0].MaxX, 6);
                    // The Y axis top sits above the newest value, within the range asserted.
                    Assert.InRange(graph.AxisBounds[0].MaxY, 3100, 3200);

                    manager.ChannelDisplayMode = GraphChannelMode.ModeReplay;
                    Assert.False(ChannelManager.IsActivated(rpm));
                }
                finally
                {
                    manager.Dispose();
                }
            });
        }

        [Fact]
        public void VisibleGraphIsExportedAsCsv()
        {
            Ui.Run(async () =>
            {
                var power = Id(20);
                var torque = Id(21);
                var run = OpenRun("run2.csv", (power, "Power", new[] { 10.0, 40.5, 80.25 }), (torque, "Torque", new[] { 5.0, 7.25, 9.5 }));
                var (form, graph, manager) = Show(run);
                string path = Path.GetTempFileName();
                try
                {
                    manager.SetYChannel(0, InRun(power, run));
                    manager.SetYChannel(1, InRun(torque, run));
                    manager.ManualPutChannelsOnGraph();

                    // Exports the trace of the given run as it is plotted; the result is true when
                    // the file was written.
                    Assert.True(manager.CSVExporter.ExportVisibleState(path, run.FileIndex));

                    // The header is "time" followed by the Y channels in slot order; time is in
                    // milliseconds from the run's start, and every number has two decimals.
                    Assert.Equal(new[]
                    {
                        "time, Power, Torque",
                        "0.00, 10.00, 5.00",
                        "1000.00, 40.50, 7.25",
                        "2000.00, 80.25, 9.50",
                    }, File.ReadAllLines(path));
                }
                finally
                {
                    manager.Dispose();
                    File.Delete(path);
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void LoggedRunIsTrimmedAtTheMarkerAndShiftedByTheMarkers()
        {
            Ui.Run(async () =>
            {
                var power = Id(30);
                var speed = Id(31);
                var run = OpenRun("run3.csv", (power, "Power", new[] { 1.0, 2, 3, 4, 5 }), (speed, "Speed", new[] { 10.0, 20, 30, 40, 50 }));
                var (form, graph, manager) = Show(run);
                var edits = new List<EditModeActionData>();
                // Collects each edit the manager reports, to check which run and edit mode it
                // names.
                manager.EditModeWriteFileAction += (s, e) => edits.Add(e.ChangedActionData);
                try
                {
                    manager.SetYChannel(0, InRun(power, run));
                    manager.ManualPutChannelsOnGraph();
                    // The axes are autoscaled so PixelAt maps from a known X range.
                    manager.AutoScaleAxes();
                    // The run is selected before editing; the selection is shared registry state,
                    // so the finally block clears it.
                    ChannelManager.SetSelectedFileIndices(new[] { run.FileIndex });
                    var fileSpeed = InRun(speed, run);

                    // Trim: a press places the marker (between 2 s and 3 s), Delete removes the data before it.
                    graph.EditModeType = eEditMode.Trim;
                    // A press at 2.5 s sets the trim marker between the samples at 2 s and 3 s.
                    graph.Press(MouseButtons.Left, PixelAt(graph, 2500), 100);
                    Assert.True(graph.ActionData.EditAreaDefined);
                    graph.Key(Keys.Delete);

                    // Samples at 0, 1 and 2 s are gone, leaving speeds 40 and 50; speed is not
                    // plotted, so the trim applies to the whole run, not only to the plotted
                    // channel.
                    Assert.Equal(new[] { 40.0, 50 }, ChannelManager.GetAllChannelSamples(fileSpeed).Select(s => s.Value));
                    Assert.Equal(new[] { (3000.0, 4.0), (4000.0, 5.0) }, Trace(graph, Subset(0, run.FileIndex)));
                    Assert.Equal(run.FileIndex, edits.Single().FileIndex);
                    // After the delete the edit area is cleared, ready for the next edit.
                    Assert.False(graph.ActionData.EditAreaDefined);

                    // Shift: a press places the reference, five right arrows move the second marker 5 ticks
                    // (100 ms each) and Return moves the run half a second later.
                    graph.EditModeType = eEditMode.Shift;
                    // The reference marker goes at 3.5 s.
                    graph.Press(MouseButtons.Left, PixelAt(graph, 3500), 100);
                    for (int i = 0; i < 5; i++)
                        Assert.True(manager.Graph_MoveGraphCursorViaKeyboard(Keys.Right));
                    graph.Key(Keys.Return);

                    // The remaining samples at 3 s and 4 s each move 0.5 s later, giving 3.5 and
                    // 4.5 s counted from DateTime.MinValue.
                    Assert.Equal(new[] { 3.5, 4.5 }, ChannelManager.GetAllChannelSamples(fileSpeed).Select(s => (s.Time - DateTime.MinValue).TotalSeconds));
                    Assert.Equal(new[] { (3500.0, 4.0), (4500.0, 5.0) }, Trace(graph, Subset(0, run.FileIndex)));
                    // The shift adds a second reported edit, after the trim.
                    Assert.Equal(2, edits.Count);
                    Assert.Equal(eEditMode.Shift, edits[1].EditMode);
                }
                finally
                {
                    // Clears the shared selection so later tests start with no run selected.
                    ChannelManager.SetSelectedFileIndices(new byte[0]);
                    manager.Dispose();
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void GraphTemplateSavedIsLoadedBackIntoAnotherGraph()
        {
            Ui.Run(async () =>
            {
                var boost = Id(40);
                var afr = Id(41);
                var rpm = Id(42);
                ChannelManager.AddAvailableChannel(boost, new ChannelInfo { Name = "Boost" });
                ChannelManager.AddAvailableChannel(afr, new ChannelInfo { Name = "Air Fuel" });
                ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { Name = "Engine Speed" });
                string path = Path.GetTempFileName();
                var (form, graph, manager) = Show();
                GraphManager loaded = null;
                try
                {
                    // With two graphs, Y slot 3 lands on the second graph's right axis, as the
                    // label checks below show.
                    manager.NumGraphs = 2;
                    manager.Smoothing = 3;
                    manager.DisplayMaxValues = true;
                    manager.AxesLocked = true;
                    manager.SetYChannel(0, boost);
                    manager.SetYChannel(3, afr);
                    manager.SetXChannel(rpm);
                    manager.SaveGraphTemplate(path);

                    var graph2 = new TestGraph { Dock = DockStyle.Fill };
                    // A second form and graph, with a manager that has no open logs, receives the
                    // loaded template.
                    new Form { Controls = { graph2 } }.Show();
                    loaded = new GraphManager(graph2);
                    loaded.LoadGraphTemplate(path);

                    Assert.Equal(2, loaded.NumGraphs);
                    Assert.Equal(3, loaded.Smoothing);
                    Assert.True(loaded.DisplayMaxValues);
                    Assert.True(loaded.AxesLocked);
                    graph2.PeGrid.WorkingAxis = 0;
                    Assert.Equal("Boost", graph2.PeString.YAxisLabel);
                    graph2.PeGrid.WorkingAxis = 1;
                    Assert.Equal("Air Fuel", graph2.PeString.RYAxisLabel);
                    // The second graph's left axis has no channel, so it is labelled "None".
                    Assert.Equal("None", graph2.PeString.YAxisLabel);
                    Assert.Equal("Engine Speed", graph2.PeString.XAxisLabel);

                    // A file that is not a graph template is refused.
                    File.WriteAllText(path, "<GraphTemplate xmlns=\"GraphTemplateSchema\"><Bogus/></GraphTemplate>");
                    // The file has the template's root element and namespace but not its contents,
                    // and loading it must throw.
                    Assert.ThrowsAny<Exception>(() => loaded.LoadGraphTemplate(path));
                }
                finally
                {
                    manager.Dispose();
                    // loaded is still null if construction failed, hence the null check.
                    loaded?.Dispose();
                    File.Delete(path);
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void AfrReferenceLineOfAPlottedRunFollowsTheSelectedAirFuelUnit()
        {
            Ui.Run(async () =>
            {
                var afr = Id(50);
                var run = OpenRun("run4.csv", (afr, "Air Fuel", new[] { 12.5, 13.1 }));
                var (form, graph, manager) = Show(run);
                try
                {
                    // Both reference values are set; only the AFR one is expected on the graph,
                    // since AFR is the selected unit at start.
                    manager.AfrReferenceLineValue = 13.2;
                    manager.LambdaReferenceLineValue = 0.9;
                    manager.AfrReferenceLineEnabled = true;
                    // The ChannelType is set to AirFuelRatio on a copy of the run's channel, and
                    // the copy goes in Y slot 1.
                    manager.SetYChannel(1, new ChannelID(InRun(afr, run)) { ChannelType = ChannelTypeID.AirFuelRatio });
                    manager.ManualPutChannelsOnGraph();

                    // AFR is the selected unit at start, so the line is drawn at the AFR value, on the right axis.
                    Assert.Equal(13.2, graph.PeAnnotation.Line.YAxis[0]);
                    Assert.Equal(0, graph.PeAnnotation.Line.YAxisAxis[0]);
                }
                finally
                {
                    manager.Dispose();
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void CsvExportFillsAChannelsMissingRowsFromItsNeighbours()
        {
            Ui.Run(async () =>
            {
                var power = Id(60);
                var temp = Id(61);
                // Run rather than OpenRun, so the log can be altered before it is registered.
                var slower = Run("run5.csv", (power, "Power", new[] { 10.0, 20, 30 }), (temp, "Temp", new[] { 100.0, 0, 120 }));
                // The temperature has no sample at 1 s (a slower channel).
                slower.Channels[1].Times.RemoveAt(1);
                // The same index is removed from both parallel lists, which keeps times and values
                // aligned.
                slower.Channels[1].Values.RemoveAt(1);
                // The altered log is registered only now, with the 1 s temperature sample already
                // missing.
                ChannelManager.AddFile(slower);
                var (form, graph, manager) = Show(slower);
                string path = Path.GetTempFileName();
                try
                {
                    manager.SetYChannel(0, InRun(power, slower));
                    manager.SetYChannel(1, InRun(temp, slower));
                    manager.ManualPutChannelsOnGraph();

                    Assert.True(manager.CSVExporter.ExportVisibleState(path, slower.FileIndex));

                    // The 1 s row takes the value on the line between the 0 s and 2 s temperatures.
                    Assert.Equal(new[] { "time, Power, Temp", "0.00, 10.00, 100.00", "1000.00, 20.00, 110.00", "2000.00, 30.00, 120.00" },
                        File.ReadAllLines(path));
                }
                finally
                {
                    manager.Dispose();
                    File.Delete(path);
                }
                await Task.Yield();
            });
        }

        [Fact]
        public void CsvExportKeepsDecimalPointsUnderACommaCulture()
        {
            Ui.Run(async () =>
            {
                var power = Id(70);
                var run = OpenRun("run6.csv", (power, "Power", new[] { 10.5, 20.25 }));
                var (form, graph, manager) = Show(run);
                string path = Path.GetTempFileName();
                // The current culture is saved so the finally block can restore it for later
                // tests.
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    manager.SetYChannel(0, InRun(power, run));
                    manager.ManualPutChannelsOnGraph();
                    // The German culture is switched on only after plotting, so only the export
                    // runs under a comma decimal separator; the numbers must still be written with
                    // points.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                    Assert.True(manager.CSVExporter.ExportVisibleState(path, run.FileIndex));

                    Assert.Equal(new[] { "time, Power", "0.00, 10.50", "1000.00, 20.25" }, File.ReadAllLines(path));
                }
                finally
                {
                    // The culture is restored before disposal, even when an assertion fails.
                    Thread.CurrentThread.CurrentCulture = culture;
                    manager.Dispose();
                    File.Delete(path);
                }
                await Task.Yield();
            });
        }
    }
}
