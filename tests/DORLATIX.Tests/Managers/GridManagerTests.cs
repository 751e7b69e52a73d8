/*
 * Tests that drive a GridManager over a DevXGrid shown in a real form, with channels and axis
 * templates registered in the shared ChannelManager and AxisTemplateManager. Live samples are
 * posted straight to the channel manager and read back through the grid's Values after switching
 * DataMode. Recorded runs are selected through the global selected-file list, which each such test
 * resets to empty in a finally block. The last test clicks a column header with a dyno connected
 * and checks the load set point that goes out and the axis indicator the grid shows.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Controls.Managers.Grids;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.LoadControl;
using DORLATIX.Tests.Graph;
using DORLATIX.Tests.LoadControl;
using DORLATIX.Tests.Portal;
using Xunit;
using static DORLATIX.Tests.ControlEvents;

namespace DORLATIX.Tests.Managers
{
    public class GridManagerTests
    {
        // Engine speed and throttle pressure from the data server, and an air/fuel channel.
        static readonly ChannelID Rpm = new ChannelID(SourceTypeID.SvrData, 0, (uint)GridChannels.AiaEngSpeed);
        static readonly ChannelID Pressure = new ChannelID(SourceTypeID.SvrData, 0, (uint)GridChannels.AiaOutPrsChan);
        /// <summary>
        /// The AFR channel uses a source type of its own, so the activation test can read back
        /// exactly the channels activated on that source.
        /// </summary>
        static readonly ChannelID Afr = new ChannelID((SourceTypeID)0x7B2, 0, 1);

        /// <summary>One operating point: engine speed, pressure, then the data value, as the channels post them.</summary>
        static void Post(double rpm, double pressure, double afr)
        {
            // All three samples are stamped with the current timer, so the manager can pair them
            // as one operating point.
            ChannelManager.AddChannelSample(Rpm, new Sample(rpm, HighAccuracyTimer.Now));
            ChannelManager.AddChannelSample(Pressure, new Sample(pressure, HighAccuracyTimer.Now));
            ChannelManager.AddChannelSample(Afr, new Sample(afr, HighAccuracyTimer.Now));
        }

        static GridManager ShowGrid(out DevXGrid grid)
        {
            grid = ShownGrid();
            // The channels are set in the initializer, before ChannelMode is switched to LiveView;
            // ChannelsSetBeforeLiveViewAreActivatedUntilTheGridIsDisposed depends on this order.
            var manager = new GridManager(grid) { XChannelID = Rpm, YChannelID = Pressure, DataChannelID = Afr };
            manager.ChannelMode = DORLATIX.Controls.Managers.Grids.ChannelMode.LiveView;
            return manager;
        }

        /// <summary>
        /// The form is never closed or disposed here, so each call leaves a visible form alive
        /// until the UI run ends.
        /// </summary>
        static DevXGrid ShownGrid()
        {
            var form = new Form { Size = new Size(600, 300) };
            var grid = new DevXGrid { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            form.Show();
            return grid;
        }

        /// <summary>The three channels available, engine speed 1000-3000 and pressure 0-100 as their axis templates.</summary>
        static void AddChannelsAndAxes()
        {
            // Registering the same channels and templates again in each test gives every test the
            // same starting state in the shared registries.
            ChannelManager.AddAvailableChannel(Rpm, new ChannelInfo { SourceName = "Grid Server", Name = "Engine Speed" });
            ChannelManager.AddAvailableChannel(Pressure, new ChannelInfo { SourceName = "Grid Server", Name = "Throttle Pressure" });
            ChannelManager.AddAvailableChannel(Afr, new ChannelInfo { SourceName = "Grid Wideband", Name = "AFR" });
            // These templates become the grid's break points once the manager is in LiveView, as
            // the first assertions of the binning test check.
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 1000, 2000, 3000 });
            AxisTemplateManager.SetGridAxis(Pressure, new float[] { 0, 50, 100 });
        }

        [Fact]
        public void LiveSamplesAreBinnedIntoTheCellsAroundThemAndHeadersSetTheLoad()
        {
            AddChannelsAndAxes();
            Ui.Run(async () =>
            {
                using (GridManager manager = ShowGrid(out DevXGrid grid))
                {
                    Assert.Equal(new float[] { 1000, 2000, 3000 }, grid.XValues);
                    Assert.Equal(new float[] { 0, 50, 100 }, grid.YValues);

                    // Each point counts as a hit in the cell whose break points lie nearest, and
                    // its value is shared out, by nearness, among the four cells around it.
                    Post(1250, 25, 14);
                    // (2600, 90) and (2700, 95) both lie nearest the (3000, 100) break point, so
                    // that cell gets two hits.
                    Post(2600, 90, 12);
                    Post(2700, 95, 12.5f);
                    manager.DataMode = DataMode.HitCounts;
                    float[,] hits = grid.Values;
                    Assert.Equal(1, hits[0, 0]);
                    Assert.Equal(2, hits[2, 2]);
                    // No point is nearest (2000, 0), so its hit count is NaN rather than 0, even
                    // though (1250, 25) shares part of its value into that cell.
                    Assert.True(float.IsNaN(hits[1, 0]));

                    manager.DataMode = DataMode.Averages;
                    float[,] averages = grid.Values;
                    // Only (1250, 25) reaches the (1000, 0) cell, so its average is exactly that
                    // point's 14.
                    Assert.Equal(14, averages[0, 0]);
                    // (2700, 95) lies nearer the top corner than (2600, 90), so it weighs more: 12.27.
                    Assert.Equal(12.27f, averages[2, 2], 2);

                    manager.DataMode = DataMode.Highest;
                    // Highest keeps the largest raw value that reached the cell, 12.5, not a
                    // weighted figure.
                    Assert.Equal(12.5f, grid.Values[2, 2]);
                }
            });
        }

        [Fact]
        public void APointOnABreakPointLeavesTheOppositeCellFreeForLaterPoints()
        {
            AddChannelsAndAxes();
            Ui.Run(async () =>
            {
                using (GridManager manager = ShowGrid(out DevXGrid grid))
                {
                    // (2000, 50) sits on a break point: all of it goes to that cell, none to (1000, 0).
                    Post(2000, 50, 13);
                    // A later point between the first break points then averages into (1000, 0).
                    Post(1500, 25, 14);
                    manager.DataMode = DataMode.Weights;
                    manager.DataMode = DataMode.Averages;
                    Assert.Equal(14, grid.Values[0, 0]);
                    // The result lies between 13 and 14 and nearer 13, because the point sitting
                    // on the break point counts in full there while (1500, 25) adds only a share.
                    Assert.Equal(13.33f, grid.Values[1, 1], 2);
                }
            });
        }

        [Fact]
        public void ChannelsSetBeforeLiveViewAreActivatedUntilTheGridIsDisposed()
        {
            AddChannelsAndAxes();
            Ui.Run(async () =>
            {
                using (GridManager manager = ShowGrid(out DevXGrid grid))
                    Assert.Equal(new[] { Afr }, ChannelManager.GetActivatedValues(Afr.SourceType, 0));
                // Disposing the manager releases that activation.
                Assert.Empty(ChannelManager.GetActivatedValues(Afr.SourceType, 0));
            });
        }

        [Fact]
        public void RecordedRunWithoutAxisTemplatesIsBinnedOnItsOwnRange()
        {
            ChannelID speed = new ChannelID(Afr.SourceType, 0, 5), load = new ChannelID(Afr.SourceType, 0, 6), lambda = new ChannelID(Afr.SourceType, 0, 7);
            var run = GraphManagerTests.OpenRun("grid-run.csv", (speed, "Speed", new double[] { 1000, 3000 }), (load, "Load", new double[] { 20, 40 }), (lambda, "Lambda", new double[] { 0.9, 1.1 }));
            // The selected files are global state, so the finally block below clears them and
            // later tests do not see this run.
            ChannelManager.SetSelectedFileIndices(new[] { run.FileIndex });
            try
            {
                Ui.Run(async () =>
                {
                    DevXGrid grid = ShownGrid();
                    // No ChannelMode is set here; PutChannelsOnGrid fills the grid from the
                    // selected run.
                    using (var manager = new GridManager(grid) { XChannelID = speed, YChannelID = load, DataChannelID = lambda })
                    {
                        manager.PutChannelsOnGrid();
                        // Neither channel has an axis template, so the break points span each
                        // channel's own minimum and maximum in the run.
                        Assert.Equal(new[] { 1000f, 3000f }, new[] { grid.XValues.First(), grid.XValues.Last() });
                        Assert.Equal(new[] { 20f, 40f }, new[] { grid.YValues.First(), grid.YValues.Last() });
                        // The run's second sample sits exactly on the top corner (3000, 40), so
                        // that corner cell holds its 1.1.
                        Assert.Equal(1.1f, grid.Values[grid.XValues.Length - 1, grid.YValues.Length - 1], 3);
                    }
                });
            }
            finally
            {
                ChannelManager.SetSelectedFileIndices(new byte[0]);
            }
        }

        [Fact]
        public void ClickingAnEngineSpeedColumnHoldsThatSpeedAndMarksTheAxis()
        {
            ChannelManager.AddAvailableChannel(Rpm, new ChannelInfo { SourceName = "Grid Server", Name = "Engine Speed" });
            ChannelManager.AddAvailableChannel(Pressure, new ChannelInfo { SourceName = "Grid Server", Name = "Throttle Pressure" });
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 1000, 2000, 3000 });
            AxisTemplateManager.SetGridAxis(Pressure, new float[] { 0, 50, 100 });
            // The dyno stays connected only inside this using block, so load commands have a
            // device to go to.
            using (new ConnectedDyno())
            {
                // With this method, clicking an engine-speed header sends an RPM load command.
                LoadManager.RpmLoadMethod = RpmLoadControlMethod.DynoRpm;
                Ui.Run(async () =>
                {
                    using (GridManager manager = ShowGrid(out DevXGrid grid))
                    {
                        // The header cell of the 2000 rpm column.
                        Rectangle header = (Rectangle)typeof(DORLATIX.Controls.Grids.BasicGrid)
                            .GetMethod("GetCellBounds", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { 2, 0 });
                        // Column 2 of row 0 is the 2000 rpm header, so column 1 holds the first X
                        // break point; the click lands in the middle of that cell.
                        Point middle = new Point(header.X + header.Width / 2, header.Y + header.Height / 2);
                        // Send raises the grid's non-public OnMouseDown directly, just as a real
                        // left click would.
                        Send(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, middle.X, middle.Y, 0));

                        // Both set points of the RPM command are the header's 2000.
                        LoadManagerTests.AssertSent(LoadControlSource.RPM, 2000, 2000);
                        // Engine speed is the grid's X axis: the set point is marked on X, not on Y.
                        Assert.True(grid.LoadSourceOnX);
                        Assert.False(grid.LoadSourceOnY);
                        Assert.True(grid.Appearance.LoadControlCellTracing.ShowXIndicator);
                        Assert.Equal(2000, grid.LoadControlSetPoint1);

                        // Load control off: no axis is marked.
                        LoadManager.SetLoadControl(LoadControlSource.Off, 0, 0);
                        // Turning load control off clears the axis mark and hides the X indicator.
                        Assert.False(grid.LoadSourceOnX);
                        Assert.False(grid.Appearance.LoadControlCellTracing.ShowXIndicator);
                    }
                });
            }
        }
    }
}
