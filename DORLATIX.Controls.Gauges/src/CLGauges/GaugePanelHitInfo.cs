/*
 * Carries a gauge panel hit test's result: the gauge and kind of hit, control box, box layout and
 * offset.
 */
using System.Drawing;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class GaugePanelHitInfo
    {
        public CLGauge Gauge { get; set; }
        public SizeF HitOffset { get; internal set; }
        public ControlBox ControlBox { get; set; }
        public GaugeEditBoxInfo ControlBoxInfo { get; set; }
        public GaugeHitType HitType { get; internal set; }
    }
}
