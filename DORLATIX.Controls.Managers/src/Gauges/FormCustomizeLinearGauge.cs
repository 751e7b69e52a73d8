using System.Windows.Forms;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>Titles, scale, the three range limits with their four colours and tick marks of a linear gauge.</summary>
    public class FormCustomizeLinearGauge : FormCustomizeRangeGauge
    {
        private readonly TextBox min, max, tickCount, tickPrecision;

        public FormCustomizeLinearGauge() : base("Customize Gauge")
        {
            min = AddNumber("Minimum");
            max = AddNumber("Maximum");
            AddRanges();
            tickCount = AddNumber("Tick marks");
            tickPrecision = AddNumber("Tick decimals");
        }

        public float? Min { get => GetNumber(min); set => SetNumber(min, value); }
        public float? Max { get => GetNumber(max); set => SetNumber(max, value); }
        public int? TickMarkCount { get => (int?)GetNumber(tickCount); set => SetNumber(tickCount, value); }
        public int? TickMarkPrecision { get => (int?)GetNumber(tickPrecision); set => SetNumber(tickPrecision, value); }
    }
}
