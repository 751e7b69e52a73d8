// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Core.Model gauge base, its elements, element lists and shape enums.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Primitive;

namespace DevExpress.XtraGauges.Core.Model
{
    /// <summary>
    /// A gauge placed on a gauge control. Its elements are laid out in the gauge's own model space
    /// (for example a dial centred at 125,125); that space is scaled, keeping its aspect ratio,
    /// into Bounds and centred there.
    /// </summary>
    public abstract class BaseGauge : IDisposable, ISupportInitialize
    {
        private Rectangle bounds;
        private int lockCount;

        internal BaseGauge()
        {
            Model = new BaseGaugeModel(this);
        }

        public string Name { get; set; }

        /// <summary>The layout box of the gauge, in pixels of its control.</summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                bounds = value;
                Changed();
            }
        }

        public bool IsDisposing { get; private set; }

        /// <summary>Holds repaints until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            lockCount++;
        }

        public void EndUpdate()
        {
            if (lockCount > 0)
                lockCount--;
            Changed();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        public void Dispose()
        {
            IsDisposing = true;
            Container = null;
        }

        internal BaseGaugeModel Model { get; }

        /// <summary>The control the gauge is on, set by the control's gauge list.</summary>
        internal Control Container { get; set; }

        /// <summary>Repaints the control unless updates are held.</summary>
        internal void Changed()
        {
            var c = Container;
            if (lockCount == 0 && c != null && !c.IsDisposed)
                c.Invalidate();
        }

        /// <summary>The box of the painted shape in model space.</summary>
        internal abstract RectangleF ModelBox { get; }

        /// <summary>True where the model is turned a quarter (a horizontal linear gauge): model Y runs along the control's X.</summary>
        internal virtual bool Rotated
        {
            get { return false; }
        }

        /// <summary>The model box as shown (width and height swapped when turned).</summary>
        internal RectangleF FrameBox
        {
            get
            {
                var b = ModelBox;
                return Rotated ? new RectangleF(b.Top, b.Left, b.Height, b.Width) : b;
            }
        }

        /// <summary>Maps the shown model box into Bounds, keeping its aspect ratio, centred.</summary>
        internal Matrix FrameToControl()
        {
            var f = FrameBox;
            if (f.Width <= 0 || f.Height <= 0 || bounds.Width <= 0 || bounds.Height <= 0)
                return new Matrix(1, 0, 0, 1, bounds.X, bounds.Y);
            float s = Math.Min(bounds.Width / f.Width, bounds.Height / f.Height);
            float ox = bounds.X + (bounds.Width - f.Width * s) / 2f - f.X * s;
            float oy = bounds.Y + (bounds.Height - f.Height * s) / 2f - f.Y * s;
            return new Matrix(s, 0, 0, s, ox, oy);
        }

        /// <summary>Turns model points into shown points (identity unless Rotated); used to map clicks back.</summary>
        internal Matrix ModelToFrame()
        {
            var b = ModelBox;
            return Rotated ? new Matrix(0, 1, -1, 0, b.Top + b.Bottom, 0) : new Matrix();
        }

        /// <summary>The painted shape's box in control pixels.</summary>
        internal RectangleF PaintedBounds
        {
            get
            {
                var f = FrameBox;
                var pts = new[] { new PointF(f.Left, f.Top), new PointF(f.Right, f.Bottom) };
                using (var m = FrameToControl())
                    m.TransformPoints(pts);
                return RectangleF.FromLTRB(pts[0].X, pts[0].Y, pts[1].X, pts[1].Y);
            }
        }

        /// <summary>Maps a point of the control into model space.</summary>
        internal PointF ControlToModel(PointF point)
        {
            var pts = new[] { point };
            using (var m = FrameToControl())
            {
                m.Invert();
                m.TransformPoints(pts);
            }
            using (var r = ModelToFrame())
            {
                r.Invert();
                r.TransformPoints(pts);
            }
            return pts[0];
        }

        internal void Paint(Graphics g)
        {
            if (IsDisposing || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            var state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var m = FrameToControl())
                    g.MultiplyTransform(m);
                PaintFrame(g);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>Paints the gauge with the graphics set to the shown model box.</summary>
        internal abstract void PaintFrame(Graphics g);
    }

    /// <summary>The model behind a gauge: what a hit test reports, and the way back to its gauge.</summary>
    public class BaseGaugeModel : IRenderableElement
    {
        internal BaseGaugeModel(BaseGauge owner)
        {
            Owner = owner;
        }

        public BaseGauge Owner { get; }

        /// <summary>The model of the gauge an element belongs to; null for an element on no gauge.</summary>
        public static BaseGaugeModel Find(IRenderableElement element)
        {
            if (element is BaseGaugeModel model)
                return model;
            return (element as BaseGaugeElement)?.Gauge?.Model;
        }
    }

    /// <summary>Something a gauge is built of (scale, needle, layer, label ...).</summary>
    public abstract class BaseGaugeElement : IRenderableElement, ISupportInitialize
    {
        public string Name { get; set; }

        /// <summary>Painting order: higher values lie further back.</summary>
        public int ZOrder { get; set; }

        /// <summary>The gauge or element whose list holds this one.</summary>
        internal object Parent { get; set; }

        internal BaseGauge Gauge
        {
            get { return Parent as BaseGauge ?? (Parent as BaseGaugeElement)?.Gauge; }
        }

        internal void OnChanged()
        {
            Gauge?.Changed();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>A gauge's (or element's) list of elements; adding one makes it part of the owner.</summary>
    public class ComponentCollection<T> : BaseReadOnlyList<T> where T : class
    {
        private readonly object owner;

        internal ComponentCollection(object owner)
        {
            this.owner = owner;
        }

        public void AddRange(T[] items)
        {
            foreach (var item in items)
            {
                if (item is BaseGaugeElement e)
                    e.Parent = owner;
                Items.Add(item);
            }
            (owner as BaseGauge ?? (owner as BaseGaugeElement)?.Gauge)?.Changed();
        }
    }

    public class ElementViewInfo
    {
        internal ElementViewInfo(RectangleF boundBox)
        {
            BoundBox = boundBox;
        }

        /// <summary>The element's painted box in model space.</summary>
        public RectangleF BoundBox { get; }
    }

    public interface IConvertibleScale
    {
        float PercentToValue(float percent);
    }

    public interface IConvertibleScaleEx : IConvertibleScale
    {
        /// <summary>The fraction (0..1) of the scale at a model point.</summary>
        float PointToPercent(PointF point);
    }

    public enum ScaleOrientation { Vertical, Horizontal }

    public enum BackgroundLayerShapeType
    {
        Style2, Style3, Style4, Style5, Style09, Style18, Style19, Center, Speedometer, Tachometer,
        CircularHalf270Deviation, CircularHalf270DeviationWithShadow, CircularHalf270Progression,
        CircularFull_Style13, CircularHalf_Style13, Linear_Style13
    }

    public enum EffectLayerShapeType { Style4, Style19 }

    public enum NeedleShapeType { Style5, CircularFull_Style13 }

    public enum MarkerPointerShapeType { Style5, Style16 }

    public enum SpindleCapShapeType { Style3 }

    public enum TickmarkShapeType
    {
        Style20, Style21, Style23, Style24, Arrow2, Arrow10, Line2, Rectangle2,
        Circular_Style13_1, Circular_Style13_2, Linear_Style13_1, Linear_Style13_2
    }

    public enum LabelOrientation { LeftToRight, BottomToTop, HorizontalUp, Circular, Radial }

    public enum LevelShapeSetType { Style11, Style12, Style13 }

    public enum DigitalGaugeDisplayMode { FourteenSegment }

    public enum DigitalBackgroundShapeSetType { Style5, Style10, Style13 }

    public enum StateIndicatorShapeType { ElectricLight1, ElectricLight2, ElectricLight3, ElectricLight4, Style1, Style2, Style3, Style4 }
}
