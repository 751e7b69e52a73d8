using System.Windows.Forms;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>Titles, minimum and the three state limits of a state indicator (LED) gauge.</summary>
    public class FormCustomizeLedGauge : FormCustomizeGauge
    {
        private readonly TextBox min, range1, range2, range3;

        public FormCustomizeLedGauge() : base("Customize Gauge")
        {
            min = AddNumber("Minimum");
            range1 = AddNumber("State 1 to");
            range2 = AddNumber("State 2 to");
            range3 = AddNumber("State 3 to");
        }

        public float? Min { get => GetNumber(min); set => SetNumber(min, value); }
        public float? Range1 { get => GetNumber(range1); set => SetNumber(range1, value); }
        public float? Range2 { get => GetNumber(range2); set => SetNumber(range2, value); }
        public float? Range3 { get => GetNumber(range3); set => SetNumber(range3, value); }
    }
}
