/*
 * Gives linear gauges a shared way to pick a display color for a value by walking the breakpoints
 * of a DisplayRange.
 */
namespace DORLATIX.Controls.Gauges.CLGauges
{
    using DevExpress.XtraGauges.Core.Editors;
    using DevExpress.XtraGauges.Core.Model;
    using DevExpress.XtraGauges.Win.Gauges.Linear;
    using System.Drawing;
    using DevExpress.XtraGauges.Core.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraGauges.Core.Base;
    using DORLATIX.Channels;
    using DORLATIX.Controls;

    public abstract class _CLLinearRangedGauge : CLGauge
    {
        public _CLLinearRangedGauge(CLGaugePanel panel) : base(panel)
        {
        }

        /// <summary>
        /// Returns white when there are no breakpoints. Every later breakpoint whose Value the
        /// value reaches overrides the color, and the loop never stops early, so the last match in
        /// list order wins. Example: Green at 0, Yellow at 50, Red at 80; value 60 gives Yellow, 90
        /// gives Red, -5 gives Green.
        /// </summary>
        protected System.Drawing.Color CalcRangedColor(DisplayRange range, DimensionedQuantity value)
        {
            Color RangeColor = Color.White;
            if (range.Breakpoints.Count > 0)
                RangeColor = range.Breakpoints[0].Color;   // the value before the first breakpoint
            for (int i = 1; i < range.Breakpoints.Count; i++)
            {
                if (value >= range.Breakpoints[i].Value)
                {
                    RangeColor = range.Breakpoints[i].Color;    // the value after each breakpoint
                }
            }
            return RangeColor;
        }
    }
}
