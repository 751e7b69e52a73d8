// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Gauges.Linear bar gauge and its parts (scales, range bars, levels, layers, markers).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;

namespace DevExpress.XtraGauges.Win.Gauges.Linear
{
    public class LinearScaleComponent : LinearScale
    {
    }

    public class LinearScaleComponentCollection : ComponentCollection<LinearScaleComponent>
    {
        internal LinearScaleComponentCollection(object owner) : base(owner)
        {
        }
    }

    /// <summary>
    /// The face behind a linear scale: the scale runs from ScaleStartPos to ScaleEndPos (fractions
    /// of the face), and the face is half as wide as it is high.
    /// </summary>
    public class LinearScaleBackgroundLayerComponent : BaseGaugeElement
    {
        public LinearScale LinearScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public BackgroundLayerShapeType ShapeType { get; set; }
        public PointF2D ScaleStartPos { get; set; } = new PointF2D(0.5f, 0.85f);
        public PointF2D ScaleEndPos { get; set; } = new PointF2D(0.5f, 0.15f);

        public ElementViewInfo ViewInfo
        {
            get
            {
                var s = LinearScale ?? new LinearScale();
                float dx = s.EndPoint.X - s.StartPoint.X, dy = s.EndPoint.Y - s.StartPoint.Y;
                float fraction = Math.Abs(ScaleStartPos.Y - ScaleEndPos.Y);
                float height = (float)Math.Sqrt(dx * dx + dy * dy) / (fraction > 0 ? fraction : 1f);
                float width = height / 2f;
                return new ElementViewInfo(new RectangleF(s.StartPoint.X - ScaleStartPos.X * width, s.StartPoint.Y - ScaleStartPos.Y * height, width, height));
            }
        }
    }

    public class LinearScaleEffectLayerComponent : BaseGaugeElement
    {
        public LinearScale LinearScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public EffectLayerShapeType ShapeType { get; set; }
        public PointF2D ScaleStartPos { get; set; }
        public PointF2D ScaleEndPos { get; set; }
    }

    public class LinearScaleLevelComponent : BaseGaugeElement
    {
        public LinearScale LinearScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public LevelShapeSetType ShapeType { get; set; }
    }

    public class LinearScaleRangeBarComponent : BaseRangeBar
    {
        public LinearScale LinearScale { get; set; }
        public float StartOffset { get; set; }
        public float EndOffset { get; set; }
        public BaseShapeAppearance AppearanceRangeBar { get; } = new BaseShapeAppearance();
    }

    public class LinearScaleMarkerComponent : LinearScaleMarker
    {
        public LinearScale LinearScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public MarkerPointerShapeType ShapeType { get; set; }
        public FactorF2D ShapeScale { get; set; } = new FactorF2D(1, 1);
        public float ShapeOffset { get; set; }
    }

    /// <summary>A bar gauge: linear scales, range bars from their anchors to the scales' values, markers and labels. Horizontal turns the model a quarter.</summary>
    public class LinearGauge : BaseGaugeWin
    {
        private ScaleOrientation orientation;

        internal LinearGauge()
        {
            BackgroundLayers = new ComponentCollection<LinearScaleBackgroundLayerComponent>(this);
            Levels = new ComponentCollection<LinearScaleLevelComponent>(this);
            Scales = new LinearScaleComponentCollection(this);
            RangeBars = new ComponentCollection<LinearScaleRangeBarComponent>(this);
            EffectLayers = new ComponentCollection<LinearScaleEffectLayerComponent>(this);
            Markers = new ComponentCollection<LinearScaleMarkerComponent>(this);
        }

        public ComponentCollection<LinearScaleBackgroundLayerComponent> BackgroundLayers { get; }
        public ComponentCollection<LinearScaleLevelComponent> Levels { get; }
        public LinearScaleComponentCollection Scales { get; }
        public ComponentCollection<LinearScaleRangeBarComponent> RangeBars { get; }
        public ComponentCollection<LinearScaleEffectLayerComponent> EffectLayers { get; }
        public ComponentCollection<LinearScaleMarkerComponent> Markers { get; }

        public ScaleOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; Changed(); }
        }

        internal override bool Rotated
        {
            get { return orientation == ScaleOrientation.Horizontal; }
        }

        internal override RectangleF ModelBox
        {
            get
            {
                if (BackgroundLayers.Count > 0)
                    return BackgroundLayers[0].ViewInfo.BoundBox;
                return new RectangleF(0, 0, 125, 250);
            }
        }

        /// <summary>A model point as shown (turned a quarter when horizontal).</summary>
        private PointF Shown(PointF p)
        {
            if (!Rotated)
                return p;
            var b = ModelBox;
            return new PointF(b.Top + b.Bottom - p.Y, p.X);
        }

        private RectangleF Shown(RectangleF r)
        {
            var a = Shown(new PointF(r.Left, r.Top));
            var c = Shown(new PointF(r.Right, r.Bottom));
            return RectangleF.FromLTRB(Math.Min(a.X, c.X), Math.Min(a.Y, c.Y), Math.Max(a.X, c.X), Math.Max(a.Y, c.Y));
        }

        /// <summary>A model offset across the scale (model X) as shown.</summary>
        private PointF Across(PointF p, float offset)
        {
            return Shown(new PointF(p.X + offset, p.Y));
        }

        internal override void PaintFrame(Graphics g)
        {
            foreach (var layer in BackgroundLayers)
                PaintFace(g, Shown(layer.ViewInfo.BoundBox), false);
            foreach (var bar in RangeBars)
            {
                var s = bar.LinearScale ?? Scales[0];
                if (s == null)
                    continue;
                float width = Math.Max(Math.Abs(bar.StartOffset - bar.EndOffset), 2f);
                var p0 = Shown(s.PointAt(s.ValueToPercent(bar.AnchorValue)));
                var p1 = Shown(s.PointAt(s.ValueToPercent(s.Value)));
                if (p0 == p1)
                    continue;
                using (var pen = new Pen(bar.AppearanceRangeBar.ContentBrush?.PaintColor ?? Color.Gray, width) { StartCap = LineCap.Flat, EndCap = LineCap.Flat })
                    g.DrawLine(pen, p0, p1);
            }
            foreach (var scale in Scales)
                PaintScale(g, scale);
            foreach (var marker in Markers)
            {
                var s = marker.LinearScale ?? Scales[0];
                if (s == null || !marker.Renderable || marker.Value == null)
                    continue;
                PaintMarker(g, Across(s.PointAt(s.ValueToPercent(marker.Value.Value)), marker.ShapeOffset));
            }
            PaintLabels(g);
        }

        private void PaintScale(Graphics g, LinearScale s)
        {
            var textColor = s.AppearanceTickmarkText.TextBrush?.PaintColor ?? Color.White;
            var font = s.AppearanceTickmarkText.Font;
            var ticks = s.MajorTickValues();
            using (var pen = new Pen(textColor, 2))
            using (var brush = new SolidBrush(textColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < ticks.Length; i++)
                {
                    var p = s.PointAt(s.ValueToPercent(ticks[i]));
                    g.DrawLine(pen, Across(p, s.MajorTickmark.ShapeOffset), Across(p, s.MajorTickmark.ShapeOffset + 8));
                    g.DrawString(s.FormatTick(ticks[i]), font, brush, Across(p, s.MajorTickmark.TextOffset), format);
                }
            }
        }
    }
}
