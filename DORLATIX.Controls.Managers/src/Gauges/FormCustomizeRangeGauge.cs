/*
 * Holds the range-limit boxes and colour buttons for gauge settings dialogs; a subclass calls
 * AddRanges to build the rows, then callers read and write the values through the properties, with
 * colours passed as packed ARGB integers.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Controls.Managers.Gauges
{
    /// <summary>What the linear and digital gauge dialogs share: three range limits with the four colours around them.</summary>
    public abstract class FormCustomizeRangeGauge : FormCustomizeGauge
    {
        /// <summary>
        /// These stay null until AddRanges runs, and the colour properties dereference them, so it
        /// must run before any property is used.
        /// </summary>
        private TextBox range1, range2, range3;
        private Button color1, color2, color3, color4;

        protected FormCustomizeRangeGauge(string caption) : base(caption)
        {
        }

        /// <summary>Adds the rows from colour 1 through the three range limits to colour 4.</summary>
        protected void AddRanges()
        {
            // Colours and limits alternate so each limit sits between the colour below it and the
            // colour above it.
            color1 = AddColor("Colour 1");
            range1 = AddNumber("Range 1 to");
            color2 = AddColor("Colour 2");
            range2 = AddNumber("Range 2 to");
            color3 = AddColor("Colour 3");
            range3 = AddNumber("Range 3 to");
            color4 = AddColor("Colour 4");
        }

        public float? Range1 { get => GetNumber(range1); set => SetNumber(range1, value); }
        public float? Range2 { get => GetNumber(range2); set => SetNumber(range2, value); }
        public float? Range3 { get => GetNumber(range3); set => SetNumber(range3, value); }
        /// <summary>
        /// ToArgb and FromArgb keep alpha, so a value set here reads back unchanged.
        /// </summary>
        public int Color1 { get => color1.BackColor.ToArgb(); set => color1.BackColor = Color.FromArgb(value); }
        public int Color2 { get => color2.BackColor.ToArgb(); set => color2.BackColor = Color.FromArgb(value); }
        public int Color3 { get => color3.BackColor.ToArgb(); set => color3.BackColor = Color.FromArgb(value); }
        public int Color4 { get => color4.BackColor.ToArgb(); set => color4.BackColor = Color.FromArgb(value); }
    }
}
