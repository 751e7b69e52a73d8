// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Gauges.State lamp gauge; each lamp shows the state at its StateIndex.
using System.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;

namespace DevExpress.XtraGauges.Win.Gauges.State
{
    public class StateIndicatorComponent : StateIndicator
    {
    }

    public class StateIndicatorGauge : BaseGaugeWin
    {
        internal StateIndicatorGauge()
        {
            Indicators = new ComponentCollection<StateIndicatorComponent>(this);
        }

        public ComponentCollection<StateIndicatorComponent> Indicators { get; }

        internal override RectangleF ModelBox
        {
            get
            {
                if (Indicators.Count > 0)
                    return Indicators[0].ViewInfo.BoundBox;
                return new RectangleF(0, 0, 250, 250);
            }
        }

        internal override void PaintFrame(Graphics g)
        {
            foreach (var indicator in Indicators)
            {
                var state = indicator.States[indicator.StateIndex] as IndicatorState;
                var box = RectangleF.Inflate(indicator.ViewInfo.BoundBox, -10, -10);
                using (var brush = new SolidBrush(LampColor(state)))
                    g.FillEllipse(brush, box);
                g.DrawEllipse(Pens.Silver, box);
            }
            PaintLabels(g);
        }

        /// <summary>Off (grey), then red, orange and green lamps, after the state's shape.</summary>
        private static Color LampColor(IndicatorState state)
        {
            if (state == null)
                return Color.DimGray;
            switch ((int)state.ShapeType % 4)
            {
                case 1: return Color.Red;
                case 2: return Color.Orange;
                case 3: return Color.LimeGreen;
                default: return Color.DimGray;
            }
        }
    }
}
