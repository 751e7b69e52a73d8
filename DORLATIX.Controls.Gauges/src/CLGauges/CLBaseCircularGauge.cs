using System.Drawing;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    /// <summary>
    /// Represents a base class for circular gauges.
    /// </summary>
    public abstract class CLBaseCircularGauge : CLGauge
    {
        /// <summary>
        /// Built from a fixed packed ARGB value on every read.
        /// </summary>
        protected Color NeedleColor => Color.FromArgb(-1057005306);

        public CLBaseCircularGauge(CLGaugePanel panel) : base(panel) {}
    }
}
