using System;
using System.Drawing;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Controls.Managers.Graph3d;
using DORLATIX.Files.LogFiles;
using DORLATIX.Tests.Graph;
using Gigasoft.ProEssentials;
using Xunit;

namespace DORLATIX.Tests.Managers
{
    public class Graph3dManagerTests
    {
        // A source no device uses, with channel numbers of its own (the registry is shared).
        const SourceTypeID Source = (SourceTypeID)0x7B3;

        [Fact]
        public void SurfaceHoldsTheMeanOfEachCellOfTheSelectedRun()
        {
            ChannelID rpm = new ChannelID(Source, 0, 1), load = new ChannelID(Source, 0, 2), afr = new ChannelID(Source, 0, 3);
            BaseLogfile run = GraphManagerTests.OpenRun("map.csv",
                (rpm, "Engine Speed", new double[] { 1000, 1100, 2900, 3500 }),
                (load, "Load", new double[] { 0, 10, 95, 50 }),
                (afr, "AFR", new double[] { 10, 12, 30, 99 }));
            ShowMap(new[] { run.FileIndex }, new ChannelID(rpm) { FileIndex = run.FileIndex }, new ChannelID(afr) { FileIndex = run.FileIndex },
                new ChannelID(load) { FileIndex = run.FileIndex }, new float[] { 1000, 2000, 3000 }, new float[] { 0, 50, 100 }, graph =>
                    {
                        // One subset per Z break point, one point per X break point.
                        Assert.Equal(3, graph.PeData.Subsets);
                        Assert.Equal(3, graph.PeData.Points);
                        Assert.Equal(3000, graph.PeData.X[0, 2]);
                        Assert.Equal(2000, graph.PeData.X[1, 1]);
                        Assert.Equal(50, graph.PeData.Z[1, 1]);
                        Assert.Equal(100, graph.PeData.Z[2, 0]);
                        // (1000, 0) and (1100, 10) are nearest the first cell: their mean, 11.
                        Assert.Equal(11, graph.PeData.Y[0, 0]);
                        Assert.Equal(30, graph.PeData.Y[2, 2]);
                        // A cell with no samples stays at 0; 3500 rpm lies past the axis and is left out.
                        Assert.Equal(0, graph.PeData.Y[1, 2]);
                        // The colour scale spans every Y sample of the run, the left-out one too.
                        Assert.Equal(10, graph.PePlot.Option.ManualContourMin);
                        Assert.Equal(99, graph.PePlot.Option.ManualContourMax);
                        Assert.Equal("AFR", graph.PeString.YAxisLabel);
                        Assert.Equal("Engine Speed", graph.PeString.XAxisLabel);
                    });
        }

        [Fact]
        public void EachRunsSamplesArePlacedByThatRunsOwnXAndZ()
        {
            ChannelID rpm = new ChannelID(Source, 0, 4), load = new ChannelID(Source, 0, 5), afr = new ChannelID(Source, 0, 6);
            BaseLogfile first = GraphManagerTests.OpenRun("map2.csv", (rpm, "Engine Speed", new double[] { 1000, 3000 }), (load, "Load", new double[] { 0, 100 }), (afr, "AFR", new double[] { 10, 20 }));
            BaseLogfile second = GraphManagerTests.OpenRun("map3.csv", (rpm, "Engine Speed", new double[] { 3000, 1000 }), (load, "Load", new double[] { 100, 0 }), (afr, "AFR", new double[] { 30, 50 }));
            ShowMap(new[] { first.FileIndex, second.FileIndex }, new ChannelID(rpm), new ChannelID(afr), new ChannelID(load),
                new float[] { 1000, 3000 }, new float[] { 0, 100 }, graph =>
                    {
                        // (1000, 0): 10 from the first run, 50 from the second; (3000, 100): 20 and 30.
                        Assert.Equal(30, graph.PeData.Y[0, 0]);
                        Assert.Equal(25, graph.PeData.Y[1, 1]);
                    });
        }

        /// <summary>A 3-D map of the selected runs on manual X and Z axes, shown in a form, handed to check.</summary>
        static void ShowMap(byte[] selectedFiles, ChannelID x, ChannelID y, ChannelID z, float[] xAxis, float[] zAxis, Action<Pe3do> check)
        {
            ChannelManager.SetSelectedFileIndices(selectedFiles);
            try
            {
                Ui.Run(async () =>
                {
                    var form = new Form { ClientSize = new Size(600, 400) };
                    var graph = new Pe3do { Dock = DockStyle.Fill };
                    form.Controls.Add(graph);
                    form.Show();
                    using (var manager = new Graph3dManager(graph))
                    {
                        manager.XChannelID = x;
                        manager.YChannelID = y;
                        manager.ZChannelID = z;
                        manager.ManualXAxis = xAxis;
                        manager.ManualZAxis = zAxis;
                        manager.UseManualAxes = true;
                        check(graph);
                    }
                });
            }
            finally
            {
                ChannelManager.SetSelectedFileIndices(new byte[0]);
            }
        }
    }
}
