using System.Windows.Forms;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>Titles, minimum, digits, decimals and the range colours of a digital gauge.</summary>
    public class FormCustomizeDigitalGauge : FormCustomizeRangeGauge
    {
        private readonly TextBox min, digits, precision;

        public FormCustomizeDigitalGauge() : base("Customize Gauge")
        {
            min = AddNumber("Minimum");
            digits = AddNumber("Digits");
            precision = AddNumber("Decimals");
            AddRanges();
        }

        public float? Min { get => GetNumber(min); set => SetNumber(min, value); }
        public int Digits { get => GetWhole(digits); set => SetNumber(digits, value); }
        public int Precision { get => GetWhole(precision); set => SetNumber(precision, value); }
    }
}
