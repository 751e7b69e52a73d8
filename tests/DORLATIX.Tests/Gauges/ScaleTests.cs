using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Gauges.CLGauges;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class ScaleTests
    {
        [Fact]
        public void FindDivisionsPicksRoundStepsAndRoundsAwkwardLimits()
        {
            // 0..100 with 4 to 25 ticks: whole steps 25, 20, 10 and 5 fit; 10 is a multiple of ten and the smallest such, so 11 ticks.
            Assert.Equal((11, 0, 0.0, 100.0), DisplayRange.FindDivisions(0, 100, new AutoDivisionsInfo(0, 7, 4, 25)));
            // 0..7 with 4 to 6 ticks: no whole step fits; at one decimal only 6 ticks (1.4) does, off the preferred list but taken.
            Assert.Equal((6, 1, 0.0, 7.0), DisplayRange.FindDivisions(0, 7, 0, 1, 4, 6));
            // 0.04..9.96 fits nothing, so the limits are rounded to 0..10 and the next pass finds 11 ticks of 1.
            Assert.Equal((11, 0, 0.0, 10.0), DisplayRange.FindDivisions(0.04, 9.96, 0, 0, 4, 11));
        }

        [Fact]
        public void TickMarksSpreadEvenlyInTheSelectedUnitWithoutRepeats()
        {
            Unit before = UnitsManager.GetSelectedUnit(UnitType.Speed);
            UnitsManager.SelectUnit(Unit.Speed.mph);
            try
            {
                // 160.9344 km/h is 100 mph; three marks fall at 0, 50 and 100 mph.
                var range = new DisplayRange("Speed", new DimensionedQuantity(0, Unit.Speed.kph), new DimensionedQuantity(160.9344, Unit.Speed.kph)) { Ticks = 3 };
                var marks = CLGauge.BasicCalcTickMarks(range);
                Assert.Equal(new[] { 0.0, 50.0, 100.0 }, marks.Select(m => System.Math.Round(m.Value, 6)).ToArray());
                Assert.All(marks, m => Assert.Same(Unit.Speed.mph, m.StorageUnit));

                // A range with no span gives one mark, not Ticks copies of it.
                var flat = new DisplayRange("Flat", new DimensionedQuantity(20, Unit.Speed.mph), new DimensionedQuantity(20, Unit.Speed.mph)) { Ticks = 5 };
                Assert.Equal(new[] { 20.0 }, CLGauge.BasicCalcTickMarks(flat).Select(m => m.Value).ToArray());
            }
            finally
            {
                UnitsManager.SelectUnit(before.Id);
            }
        }

        [Fact]
        public void CircularGaugeSplitsEachGapIntoFourMinorTicks()
        {
            var rpm = new ChannelID((SourceTypeID)242, 0, 1);
            string path = GaugePanelTests.Template(GaugePanelTests.Gauge(GaugeAddType.Circular, rpm, "0 2:0", "1200 2:0", 2, 0.1f, 0.1f, 0.4f, 0.5f));
            Ui.Run(async () =>
            {
                var panel = GaugePanelTests.ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauge = panel.Gauges.OfType<CLCircularGauge>().Single();
                // Numbered ticks at 0 and 1200 rpm: the gap is cut in five, minor ticks at 240, 480, 720 and 960.
                await Ui.Until(() => gauge.SubTics != null, 4);
                Assert.Equal(new[] { 240.0, 480.0, 720.0, 960.0 }, gauge.SubTics.Select(t => t.Value).ToArray());
            });
        }
    }
}
