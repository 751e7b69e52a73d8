// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Core.Primitive renderable elements and the hit-test result.
using System.Drawing;

namespace DevExpress.XtraGauges.Core.Primitive
{
    /// <summary>Something a gauge paints and a hit test can report.</summary>
    public interface IRenderableElement
    {
    }

    public class BasePrimitiveHitInfo
    {
        internal BasePrimitiveHitInfo(IRenderableElement element, PointF hitPoint)
        {
            Element = element;
            HitPoint = hitPoint;
        }

        /// <summary>The element under the point, or null when nothing painted is there.</summary>
        public IRenderableElement Element { get; }

        /// <summary>The point tested, in control pixels.</summary>
        public PointF HitPoint { get; }
    }
}
