// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Core.Base points, factors, read-only lists and the screen-to-model helper.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Primitive;

namespace DevExpress.XtraGauges.Core.Base
{
    /// <summary>A point in a gauge's own model space (not pixels).</summary>
    public struct PointF2D
    {
        public PointF2D(float x, float y)
        {
            X = x;
            Y = y;
        }

        internal float X { get; }
        internal float Y { get; }
    }

    /// <summary>A pair of scale factors for a shape; only kept.</summary>
    public struct FactorF2D
    {
        public FactorF2D(float xFactor, float yFactor)
        {
            XFactor = xFactor;
            YFactor = yFactor;
        }

        internal float XFactor { get; }
        internal float YFactor { get; }
    }

    /// <summary>Marks an element of a gauge's element tree.</summary>
    public interface IElement<T> where T : class
    {
    }

    /// <summary>
    /// A list the callers read by index and count. An index outside the list gives null (the
    /// callers test items they take by a fixed index for null).
    /// </summary>
    public class BaseReadOnlyList<T> : IEnumerable<T> where T : class
    {
        internal readonly List<T> Items = new List<T>();

        public int Count
        {
            get { return Items.Count; }
        }

        public T this[int index]
        {
            get { return index >= 0 && index < Items.Count ? Items[index] : null; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new List<T>(Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class MathHelper
    {
        /// <summary>Maps a point of the control (pixels) into the model space of the element's gauge.</summary>
        public static PointF PointToModelPoint(IElement<IRenderableElement> element, PointF point)
        {
            var gauge = (element as BaseGaugeElement)?.Gauge;
            return gauge == null ? point : gauge.ControlToModel(point);
        }
    }
}
