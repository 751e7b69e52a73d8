// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Base container interface (hit testing).
using System.Drawing;
using DevExpress.XtraGauges.Core.Primitive;

namespace DevExpress.XtraGauges.Base
{
    public interface IGaugeContainer
    {
        BasePrimitiveHitInfo CalcHitInfo(Point pt);
    }
}
