// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Core.Model scales, ranges, markers, range bars, layers, labels and state indicators, keeping the values they are given.
using System;
using System.Drawing;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Primitive;

namespace DevExpress.XtraGauges.Core.Model
{
    public class MajorTickmark
    {
        public string FormatString { get; set; } = "{0}";
        public float ShapeOffset { get; set; }
        public FactorF2D ShapeScale { get; set; } = new FactorF2D(1, 1);
        public TickmarkShapeType ShapeType { get; set; }
        public float TextOffset { get; set; }
        public LabelOrientation TextOrientation { get; set; }
    }

    public class MinorTickmark
    {
        public float ShapeOffset { get; set; }
        public FactorF2D ShapeScale { get; set; } = new FactorF2D(1, 1);
        public TickmarkShapeType ShapeType { get; set; }
    }

    /// <summary>
    /// A scale from MinValue to MaxValue. Value is kept as given (not clamped); pointers paint it
    /// at the nearer end when it lies outside the scale.
    /// </summary>
    public abstract class BaseScale : BaseGaugeElement, IConvertibleScaleEx, IElement<IRenderableElement>
    {
        private float minValue;
        private float maxValue = 100f;
        private float value;
        private int majorTickCount = 11;
        private int minorTickCount = 4;

        public float MinValue
        {
            get { return minValue; }
            set { minValue = value; OnChanged(); }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; OnChanged(); }
        }

        public float Value
        {
            get { return value; }
            set { this.value = value; OnChanged(); }
        }

        public int MajorTickCount
        {
            get { return majorTickCount; }
            set { majorTickCount = value; OnChanged(); }
        }

        public int MinorTickCount
        {
            get { return minorTickCount; }
            set { minorTickCount = value; OnChanged(); }
        }

        public MajorTickmark MajorTickmark { get; } = new MajorTickmark();
        public MinorTickmark MinorTickmark { get; } = new MinorTickmark();
        public BaseTextAppearance AppearanceTickmarkText { get; } = new BaseTextAppearance();

        public float PercentToValue(float percent)
        {
            return minValue + percent * (maxValue - minValue);
        }

        public abstract float PointToPercent(PointF point);

        /// <summary>The fraction of the scale at a value, held to 0..1.</summary>
        internal float ValueToPercent(float v)
        {
            if (maxValue == minValue || float.IsNaN(v))
                return 0f;
            return Math.Max(0f, Math.Min(1f, (v - minValue) / (maxValue - minValue)));
        }

        /// <summary>The major tick values, MinValue to MaxValue in MajorTickCount steps.</summary>
        internal float[] MajorTickValues()
        {
            int n = Math.Max(majorTickCount, 2);
            var values = new float[n];
            for (int i = 0; i < n; i++)
                values[i] = minValue + i * (maxValue - minValue) / (n - 1);
            return values;
        }

        internal string FormatTick(float v)
        {
            try
            {
                return string.Format(MajorTickmark.FormatString ?? "{0}", v);
            }
            catch (FormatException)
            {
                return v.ToString();
            }
        }
    }

    /// <summary>A scale along an arc of an ellipse around Center, from StartAngle to EndAngle (degrees, clockwise on screen).</summary>
    public abstract class BaseArcScale : BaseScale
    {
        private PointF2D center = new PointF2D(125f, 125f);
        private float radiusX = 100f;
        private float radiusY = 100f;
        private float startAngle = -240f;
        private float endAngle = 60f;

        internal BaseArcScale()
        {
            Ranges = new ComponentCollection<IRange>(this);
        }

        public PointF2D Center
        {
            get { return center; }
            set { center = value; OnChanged(); }
        }

        public float RadiusX
        {
            get { return radiusX; }
            set { radiusX = value; OnChanged(); }
        }

        public float RadiusY
        {
            get { return radiusY; }
            set { radiusY = value; OnChanged(); }
        }

        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; OnChanged(); }
        }

        public float EndAngle
        {
            get { return endAngle; }
            set { endAngle = value; OnChanged(); }
        }

        public ComponentCollection<IRange> Ranges { get; }

        /// <summary>The angle (degrees) at a value, held to the arc.</summary>
        internal float ValueToAngle(float v)
        {
            return startAngle + ValueToPercent(v) * (endAngle - startAngle);
        }

        internal PointF PointAt(float angle, float radiusOffset)
        {
            double a = angle * Math.PI / 180.0;
            return new PointF(center.X + (float)Math.Cos(a) * (radiusX + radiusOffset), center.Y + (float)Math.Sin(a) * (radiusY + radiusOffset));
        }

        /// <summary>A point in the gap of the arc counts as the nearer end.</summary>
        public override float PointToPercent(PointF point)
        {
            float sweep = endAngle - startAngle;
            if (sweep <= 0 || radiusX == 0 || radiusY == 0)
                return 0f;
            double a = Math.Atan2((point.Y - center.Y) / radiusY, (point.X - center.X) / radiusX) * 180.0 / Math.PI;
            while (a < startAngle)
                a += 360;
            while (a >= startAngle + 360)
                a -= 360;
            if (a - startAngle <= sweep)
                return (float)((a - startAngle) / sweep);
            return a - startAngle < sweep + (360 - sweep) / 2 ? 1f : 0f;
        }
    }

    public class ArcScale : BaseArcScale
    {
    }

    /// <summary>A scale along a straight line from StartPoint (MinValue) to EndPoint (MaxValue).</summary>
    public abstract class BaseLinearScale : BaseScale
    {
        private PointF2D startPoint = new PointF2D(62.5f, 210f);
        private PointF2D endPoint = new PointF2D(62.5f, 0f);

        public PointF2D StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; OnChanged(); }
        }

        public PointF2D EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; OnChanged(); }
        }

        internal PointF PointAt(float percent)
        {
            return new PointF(startPoint.X + (endPoint.X - startPoint.X) * percent, startPoint.Y + (endPoint.Y - startPoint.Y) * percent);
        }

        /// <summary>The point's projection on the scale line, held to 0..1.</summary>
        public override float PointToPercent(PointF point)
        {
            float dx = endPoint.X - startPoint.X, dy = endPoint.Y - startPoint.Y;
            float len2 = dx * dx + dy * dy;
            if (len2 == 0)
                return 0f;
            float t = ((point.X - startPoint.X) * dx + (point.Y - startPoint.Y) * dy) / len2;
            return Math.Max(0f, Math.Min(1f, t));
        }
    }

    public class LinearScale : BaseLinearScale
    {
    }

    public interface IRange
    {
        float StartValue { get; set; }
        float EndValue { get; set; }
        float StartThickness { get; set; }
        float EndThickness { get; set; }
    }

    /// <summary>A coloured band along an arc scale, from StartValue to EndValue.</summary>
    public class ArcScaleRange : BaseGaugeElement, IRange
    {
        private float startValue;
        private float endValue;
        private float startThickness = 5f;
        private float endThickness = 5f;

        public float StartValue
        {
            get { return startValue; }
            set { startValue = value; OnChanged(); }
        }

        public float EndValue
        {
            get { return endValue; }
            set { endValue = value; OnChanged(); }
        }

        public float StartThickness
        {
            get { return startThickness; }
            set { startThickness = value; OnChanged(); }
        }

        public float EndThickness
        {
            get { return endThickness; }
            set { endThickness = value; OnChanged(); }
        }

        public float ShapeOffset { get; set; }
        public BaseShapeAppearance AppearanceRange { get; } = new BaseShapeAppearance();
    }

    /// <summary>A pointer at Value on an arc scale; not painted while Value is null or Renderable is false.</summary>
    public class ArcScaleMarker : BaseGaugeElement
    {
        private bool renderable = true;
        private float? value;

        public bool Renderable
        {
            get { return renderable; }
            set { renderable = value; OnChanged(); }
        }

        public float? Value
        {
            get { return value; }
            set { this.value = value; OnChanged(); }
        }
    }

    /// <summary>A pointer at Value on a linear scale; not painted while Value is null or Renderable is false.</summary>
    public class LinearScaleMarker : BaseGaugeElement
    {
        private bool renderable = true;
        private float? value;

        public bool Renderable
        {
            get { return renderable; }
            set { renderable = value; OnChanged(); }
        }

        public float? Value
        {
            get { return value; }
            set { this.value = value; OnChanged(); }
        }
    }

    /// <summary>A bar along a linear scale from AnchorValue to the scale's Value.</summary>
    public class BaseRangeBar : BaseGaugeElement
    {
        private float anchorValue;

        public float AnchorValue
        {
            get { return anchorValue; }
            set { anchorValue = value; OnChanged(); }
        }
    }

    /// <summary>
    /// The face behind an arc scale: a box of Size whose point ScaleCenterPos (fractions of the
    /// box) lies on the scale's centre.
    /// </summary>
    public class ArcScaleBackgroundLayer : BaseGaugeElement
    {
        public ArcScale ArcScale { get; set; }
        public BackgroundLayerShapeType ShapeType { get; set; }
        public BaseColorShader Shader { get; set; }
        public PointF2D ScaleCenterPos { get; set; } = new PointF2D(0.5f, 0.5f);
        public SizeF Size { get; set; } = new SizeF(250f, 250f);

        public ElementViewInfo ViewInfo
        {
            get
            {
                var c = ArcScale != null ? ArcScale.Center : new PointF2D(125f, 125f);
                return new ElementViewInfo(new RectangleF(c.X - ScaleCenterPos.X * Size.Width, c.Y - ScaleCenterPos.Y * Size.Height, Size.Width, Size.Height));
            }
        }
    }

    public class DigitalEffectLayer : BaseGaugeElement
    {
        public PointF2D BottomRight { get; set; }
        public BaseColorShader Shader { get; set; }
    }

    /// <summary>A text of a gauge, centred on Position within a box of Size (model units).</summary>
    public class Label : BaseGaugeElement
    {
        private string text = "";
        private PointF2D position;

        public string Text
        {
            get { return text; }
            set { text = value; OnChanged(); }
        }

        public PointF2D Position
        {
            get { return position; }
            set { position = value; OnChanged(); }
        }

        public SizeF Size { get; set; } = new SizeF(100f, 25f);
        public BaseTextAppearance AppearanceText { get; } = new BaseTextAppearance();

        internal void Paint(Graphics g)
        {
            var color = AppearanceText.TextBrush?.PaintColor ?? Color.Black;
            if (string.IsNullOrEmpty(text) || color.A == 0)
                return;
            var font = AppearanceText.Font;
            var box = new RectangleF(position.X - Size.Width / 2f, position.Y - Size.Height / 2f, Size.Width, Size.Height);
            using (var brush = new SolidBrush(color))
            using (var format = AppearanceText.Format?.ToStringFormat() ?? new StringFormat())
                g.DrawString(text, font, brush, box, format);
        }
    }

    public interface IIndicatorState
    {
        string Name { get; set; }
    }

    /// <summary>One look of a state indicator; its Name is free text the callers store in it.</summary>
    public class IndicatorState : BaseGaugeElement, IIndicatorState
    {
        public StateIndicatorShapeType ShapeType { get; set; }
    }

    /// <summary>A lamp showing the state at StateIndex of its States.</summary>
    public class StateIndicator : BaseGaugeElement
    {
        private int stateIndex;
        private PointF2D center = new PointF2D(125f, 125f);

        internal StateIndicator()
        {
            States = new ComponentCollection<IIndicatorState>(this);
        }

        public ComponentCollection<IIndicatorState> States { get; }

        public int StateIndex
        {
            get { return stateIndex; }
            set { stateIndex = value; OnChanged(); }
        }

        public PointF2D Center
        {
            get { return center; }
            set { center = value; OnChanged(); }
        }

        internal SizeF Size { get; set; } = new SizeF(250f, 250f);

        public ElementViewInfo ViewInfo
        {
            get { return new ElementViewInfo(new RectangleF(center.X - Size.Width / 2f, center.Y - Size.Height / 2f, Size.Width, Size.Height)); }
        }
    }
}
