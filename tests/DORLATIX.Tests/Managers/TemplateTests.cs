/*
 * Round-trips the gauge, grid and 3D graph managers' templates through temporary XML files, using
 * real controls shown on a form inside Ui.Run. Each test saves from one manager, reads or alters
 * the written file, then loads it into a fresh manager and checks that channels, bounds, scales or
 * axis break points come back. Every channel ID shares the Source type, and each test uses its own
 * other ChannelID numbers, so the static ChannelManager and AxisTemplateManager entries of one
 * test stay apart from another's. Every temporary file is deleted in a finally block, whether or
 * not an assertion failed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Managers.Gauges;
using DORLATIX.Controls.Managers.Graph3d;
using DORLATIX.Controls.Managers.Grids;
using DORLATIX.Files.AxisTemplate;
using Gigasoft.ProEssentials;
using Xunit;

namespace DORLATIX.Tests.Managers
{
    /// <summary>Saving and loading the managers' templates, each checked against its schema.</summary>
    public class TemplateTests
    {
        /// <summary>
        /// Every channel in these tests has this source type; the tests tell their channels apart
        /// by the other two ChannelID arguments.
        /// </summary>
        const SourceTypeID Source = (SourceTypeID)0x7B4;

        /// <summary>
        /// Docks the control into an 800×400 client area and shows the form, so the control has a
        /// real size before a manager is attached to it; callers ignore the returned form.
        /// </summary>
        static Form Show(Control control)
        {
            var form = new Form { ClientSize = new Size(800, 400) };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        [Fact]
        public void GaugeLayoutSavedIsLoadedBackAsTheSameGauges()
        {
            ChannelID speed = new ChannelID(Source, 0, 1);
            // Registers the speed channel as an available, named channel before any gauge is bound
            // to it.
            ChannelManager.AddAvailableChannel(speed, new ChannelInfo { Name = "Template Speed" });
            // The path comes from GaugeManagerTests' helper; the finally block below removes the
            // file.
            string path = GaugeManagerTests.TempFile("gauges");
            try
            {
                Ui.Run(async () =>
                {
                    var first = new CustomDevExGaugeContainer();
                    Show(first);
                    using (var manager = new GaugeManager(first))
                    {
                        first.GaugeAddType = GaugeAddType.Circular;
                        // Bounds are client pixels: a 240×200 circular gauge at (80, 40), then an
                        // 80×320 vertical linear gauge, so the circular gauge is index 0, which
                        // the channel and min/max calls below address.
                        first.CreateNewGauge(new Rectangle(80, 40, 240, 200));
                        first.GaugeAddType = GaugeAddType.LinearVertical;
                        first.CreateNewGauge(new Rectangle(400, 40, 80, 320));
                        manager.SetGaugeChannelID(0, speed);
                        manager.SetGaugeMinMax(0, 20, 180);
                        manager.SaveGaugeTemplate(path, false);
                        // A save that cannot be written is reported to the caller.
                        Assert.Throws<DirectoryNotFoundException>(() => manager.SaveGaugeTemplate(Path.Combine(path + ".missing", "gauges.xml"), false));
                    }
                    // What was written is the schema's shape: a circular and a linear gauge.
                    XNamespace ns = "GaugeTemplateSchema";
                    // Reads the raw XML in the schema's namespace instead of going through the
                    // manager, so it is the file's own shape that gets checked.
                    XElement[] saved = XDocument.Load(path).Root.Elements(ns + "GaugeSettings").ToArray();
                    Assert.Equal(2, saved.Length);
                    // The gauge was drawn at x = 80 in an 800-pixel-wide container, and 80 / 800 =
                    // 0.1, so Left is written as a fraction of the container rather than in
                    // pixels.
                    Assert.Equal("0.1", saved[0].Element(ns + "GaugeBounds").Element(ns + "Left").Value);

                    var second = new CustomDevExGaugeContainer();
                    Show(second);
                    using (var manager = new GaugeManager(second))
                    {
                        // The test expects false from loading this file; the gauges checked next
                        // show that the load did take place.
                        Assert.False(manager.LoadGaugeTemplate(path));
                        var circular = second.Gauges.OfType<CircularGauge>().Single();
                        Assert.Single(second.Gauges.OfType<LinearGauge>());
                        // The second container has the same 800-pixel width, so 0.1 × 800 gives
                        // back Left = 80, and the other edges are restored the same way.
                        Assert.Equal(new Rectangle(80, 40, 240, 200), circular.Bounds);
                        Assert.Equal(20, circular.Scales[0].MinValue);
                        Assert.Equal(180, circular.Scales[0].MaxValue);
                        // The channel binding comes back from the file under gauge index 0.
                        Assert.True(manager.TryGetGaugeChannelID(0, out ChannelID bound));
                        Assert.Equal(speed, bound);
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GridTemplateKeepsTheChannelsAndAxesAndRefusesAFileOutsideTheSchema()
        {
            // rpm and map become the X and Y axes and afr the data channel.
            ChannelID rpm = new ChannelID(Source, 0, 11), map = new ChannelID(Source, 0, 12), afr = new ChannelID(Source, 0, 13);
            // These break points are what the grid's axes are expected to hold when the template
            // is saved.
            AxisTemplateManager.SetGridAxis(rpm, new float[] { 1500, 2500, 3500, 4500 });
            AxisTemplateManager.SetGridAxis(map, new float[] { 20, 60, 100 });
            string path = GaugeManagerTests.TempFile("grid"), bad = GaugeManagerTests.TempFile("grid-bad");
            try
            {
                Ui.Run(async () =>
                {
                    var grid = new DevXGrid();
                    Show(grid);
                    using (var manager = new GridManager(grid) { XChannelID = rpm, YChannelID = map, DataChannelID = afr })
                    {
                        manager.UpdateGridAxisValues();
                        manager.SaveTemplate(path);
                    }

                    // Overwrites rpm's stored axis with two points, so finding four points after
                    // the load shows they came from the file and not from AxisTemplateManager.
                    AxisTemplateManager.SetGridAxis(rpm, new float[] { 1, 2 });
                    var other = new DevXGrid();
                    Show(other);
                    using (var manager = new GridManager(other))
                    {
                        // The second argument asks the load to restore the axes as well, which
                        // also writes them back into AxisTemplateManager, as the next assertions
                        // check.
                        manager.LoadTemplate(path, true);
                        Assert.Equal(rpm, manager.XChannelID);
                        Assert.Equal(map, manager.YChannelID);
                        Assert.Equal(afr, manager.DataChannelID);
                        // With loadAxes the saved break points are the channels' templates again.
                        Assert.Equal(new float[] { 1500, 2500, 3500, 4500 }, other.XValues);
                        Assert.Equal(new float[] { 1500, 2500, 3500, 4500 }, AxisTemplateManager.GetGridAxis(rpm));
                        Assert.Equal(new float[] { 20, 60, 100 }, other.YValues);

                        // A channel number that is not a number breaks the schema: nothing is taken.
                        File.WriteAllText(bad, File.ReadAllText(path).Replace("<DeviceChannel>" + rpm.SourceChannel + "<", "<DeviceChannel>rpm<"));
                        // XChannelID is cleared first, so if it is still null after the refused
                        // load, nothing from the bad file was applied.
                        manager.XChannelID = null;
                        // The one-argument overload is used here; the rejected file surfaces as
                        // InvalidOperationException.
                        Assert.Throws<InvalidOperationException>(() => manager.LoadTemplate(bad));
                        Assert.Null(manager.XChannelID);
                    }
                });
            }
            finally
            {
                // Both the good and the edited file are removed, even when an assertion failed.
                File.Delete(path);
                File.Delete(bad);
            }
        }

        [Fact]
        public void Graph3dTemplateKeepsTheAxisChannels()
        {
            // Z is left unset when saving; load is kept for the second manager's Z axis.
            ChannelID rpm = new ChannelID(Source, 1, 21), afr = new ChannelID(Source, 1, 22), load = new ChannelID(Source, 1, 23);
            string path = GaugeManagerTests.TempFile("graph3d");
            try
            {
                Ui.Run(async () =>
                {
                    var graph = new Pe3do();
                    Show(graph);
                    // Only X and Y are set, so the saved file should hold no Z axis element.
                    using (var manager = new Graph3dManager(graph) { XChannelID = rpm, YChannelID = afr })
                        manager.SaveTemplate(path);
                    // An axis without a channel is left out of the file.
                    XNamespace ns = "Graph3dTemplateSchema";
                    XElement root = XDocument.Load(path).Root;
                    Assert.NotNull(root.Element(ns + "XAxisID"));
                    Assert.Null(root.Element(ns + "ZAxisID"));

                    // The same graph control is reused; Z is set before loading so that an axis
                    // absent from the file can be seen to keep its value.
                    using (var manager = new Graph3dManager(graph) { ZChannelID = load })
                    {
                        manager.LoadTemplate(path);
                        Assert.Equal(rpm, manager.XChannelID);
                        Assert.Equal(afr, manager.YChannelID);
                        // Loaded IDs point at no run yet (file index 255); the unsaved Z axis is kept.
                        Assert.Equal(ChannelID.LiveFileIndex, manager.XChannelID.FileIndex);
                        Assert.Equal(load, manager.ZChannelID);
                    }
                });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
