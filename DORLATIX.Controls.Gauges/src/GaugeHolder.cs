/*
 * Pairs one DevExpress gauge with a floating-point bounds rectangle, both public.
 */
using System.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DORLATIX.Controls.Gauges {
    public class GaugeHolder {
        public BaseGauge Gauge;
        public RectangleF RelativeBounds;
    }
}
