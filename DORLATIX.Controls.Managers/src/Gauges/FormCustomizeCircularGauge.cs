using System.Windows.Forms;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>Titles, scale, caution and danger starts and tick marks of a circular gauge.</summary>
    public class FormCustomizeCircularGauge : FormCustomizeGauge
    {
        private readonly TextBox min, max, caution, danger, tickCount, tickPrecision;

        public FormCustomizeCircularGauge() : base("Customize Gauge")
        {
            min = AddNumber("Minimum");
            max = AddNumber("Maximum");
            caution = AddNumber("Caution from");
            danger = AddNumber("Danger from");
            tickCount = AddNumber("Tick marks");
            tickPrecision = AddNumber("Tick decimals");
        }

        public float? Min { get => GetNumber(min); set => SetNumber(min, value); }
        public float? Max { get => GetNumber(max); set => SetNumber(max, value); }
        public float? CautionRangeStart { get => GetNumber(caution); set => SetNumber(caution, value); }
        public float? DangerRangeStart { get => GetNumber(danger); set => SetNumber(danger, value); }
        public int? TickMarkCount { get => (int?)GetNumber(tickCount); set => SetNumber(tickCount, value); }
        public int? TickMarkPrecision { get => (int?)GetNumber(tickPrecision); set => SetNumber(tickPrecision, value); }
    }
}
