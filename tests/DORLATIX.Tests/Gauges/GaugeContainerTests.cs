/*
 * Puts a CustomDevExGaugeContainer on a form and adds a half-circular gauge and a horizontal
 * linear gauge through CreateNewGauge. The kind of each gauge is chosen by setting GaugeAddType
 * first. The test checks the OnAfterGaugeAdded event, the preset ranges of a new half gauge, that
 * gauge bounds scale with the container, and that setting GaugeAddTheme replaces each gauge with a
 * restyled one. Each replacement is reported through OnGaugeChanged as an old and new pair.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DORLATIX.Controls.Gauges;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class GaugeContainerTests
    {
        [Fact]
        public void ContainerAddsStyledGaugesKeepsThemInProportionAndRestylesThemForATheme()
        {
            Ui.Run(async () =>
            {
                var form = new Form { ClientSize = new Size(400, 300) };
                var container = new CustomDevExGaugeContainer { Dock = DockStyle.Fill };
                form.Controls.Add(container);
                form.Show();
                var added = new List<BaseGauge>();
                container.OnAfterGaugeAdded += g => added.Add(g);

                // GaugeAddType decides the kind made by the next CreateNewGauge call, so it is set
                // before each call.
                container.GaugeAddType = GaugeAddType.HalfCircular;
                var half = (CircularGauge)container.CreateNewGauge(new Rectangle(0, 0, 200, 150));
                container.GaugeAddType = GaugeAddType.LinearHorizontal;
                var linear = (LinearGauge)container.CreateNewGauge(new Rectangle(200, 150, 200, 100));
                Assert.Equal(new BaseGauge[] { half, linear }, added);
                // One holder for each added gauge.
                Assert.Equal(2, container.GaugeHolders.Count);
                // A new half gauge gets the scale ranges 75..100 and 100..125.
                var ranges = ((ArcScale)half.Scales[0]).Ranges;
                // A tuple compares all four range ends in one assertion.
                Assert.Equal((75f, 100f, 100f, 125f), (ranges[0].StartValue, ranges[0].EndValue, ranges[1].StartValue, ranges[1].EndValue));

                // Gauges keep their place in proportion when the container grows: 200x100 at (200, 150) of 400x300 becomes 400x200 at (400, 300) of 800x600.
                form.ClientSize = new Size(800, 600);
                Assert.Equal(new Rectangle(400, 300, 400, 200), linear.Bounds);

                // A theme rebuilds every gauge with its stylizer, telling who listens which gauge replaced which.
                var changed = new List<(BaseGauge, BaseGauge)>();
                // Subscribed only after both gauges exist, so it sees just the theme change.
                container.OnGaugeChanged += (o, n) => changed.Add((o, n));
                container.GaugeAddTheme = GaugeTheme.Military;
                // Old gauges are reported in holder order, half first, then linear.
                Assert.Equal(new BaseGauge[] { half, linear }, changed.Select(c => c.Item1));
                // The holder keeps its slot but now holds a new gauge object.
                var restyled = (LinearGauge)container.GaugeHolders[1].Gauge;
                Assert.Same(restyled, changed[1].Item2);
                // The Military theme gives the linear gauge this background shape.
                Assert.Equal(BackgroundLayerShapeType.Linear_Style13, restyled.BackgroundLayers[0].ShapeType);
                // The replacement keeps the old gauge's scaled bounds.
                Assert.Equal(linear.Bounds, restyled.Bounds);
                Assert.DoesNotContain(linear, container.Gauges);
                Assert.Contains(restyled, container.Gauges);
                await Task.Yield();
            });
        }
    }
}
