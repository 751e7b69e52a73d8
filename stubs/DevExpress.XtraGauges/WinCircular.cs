// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Gauges.Circular dial gauge and its parts (scales, needles, layers, markers, spindle caps).
using System;
using System.Drawing;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;

namespace DevExpress.XtraGauges.Win.Gauges.Circular
{
    public class ArcScaleComponent : ArcScale
    {
    }

    public class ArcScaleComponentCollection : ComponentCollection<ArcScaleComponent>
    {
        internal ArcScaleComponentCollection(object owner) : base(owner)
        {
        }
    }

    public class ArcScaleNeedleComponent : BaseGaugeElement
    {
        public ArcScale ArcScale { get; set; }
        public NeedleShapeType ShapeType { get; set; }
        public float StartOffset { get; set; }
        public float EndOffset { get; set; }
    }

    public class ArcScaleBackgroundLayerComponent : ArcScaleBackgroundLayer
    {
    }

    public class ArcScaleEffectLayerComponent : BaseGaugeElement
    {
        public ArcScale ArcScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public EffectLayerShapeType ShapeType { get; set; }
        public SizeF Size { get; set; }
    }

    public class ArcScaleMarkerComponent : ArcScaleMarker
    {
        public ArcScale ArcScale { get; set; }
        public BaseColorShader Shader { get; set; }
        public MarkerPointerShapeType ShapeType { get; set; }
        public FactorF2D ShapeScale { get; set; } = new FactorF2D(1, 1);
        public float ShapeOffset { get; set; }
    }

    public class ArcScaleSpindleCapComponent : BaseGaugeElement
    {
        public ArcScale ArcScale { get; set; }
        public SpindleCapShapeType ShapeType { get; set; }
        public SizeF Size { get; set; } = new SizeF(25f, 25f);
    }

    /// <summary>A dial: arc scales with their ranges and ticks, needles at the scales' values, markers and labels.</summary>
    public class CircularGauge : BaseGaugeWin
    {
        internal CircularGauge()
        {
            BackgroundLayers = new ComponentCollection<ArcScaleBackgroundLayerComponent>(this);
            Needles = new ComponentCollection<ArcScaleNeedleComponent>(this);
            Scales = new ArcScaleComponentCollection(this);
            EffectLayers = new ComponentCollection<ArcScaleEffectLayerComponent>(this);
            Markers = new ComponentCollection<ArcScaleMarkerComponent>(this);
            SpindleCaps = new ComponentCollection<ArcScaleSpindleCapComponent>(this);
        }

        public ComponentCollection<ArcScaleBackgroundLayerComponent> BackgroundLayers { get; }
        public ComponentCollection<ArcScaleNeedleComponent> Needles { get; }
        public ArcScaleComponentCollection Scales { get; }
        public ComponentCollection<ArcScaleEffectLayerComponent> EffectLayers { get; }
        public ComponentCollection<ArcScaleMarkerComponent> Markers { get; }
        public ComponentCollection<ArcScaleSpindleCapComponent> SpindleCaps { get; }

        internal override RectangleF ModelBox
        {
            get
            {
                if (BackgroundLayers.Count > 0)
                    return BackgroundLayers[0].ViewInfo.BoundBox;
                var s = Scales[0];
                if (s != null)
                    return new RectangleF(s.Center.X - s.RadiusX - 20, s.Center.Y - s.RadiusY - 20, 2 * s.RadiusX + 40, 2 * s.RadiusY + 40);
                return new RectangleF(0, 0, 250, 250);
            }
        }

        internal override void PaintFrame(Graphics g)
        {
            foreach (var layer in BackgroundLayers)
            {
                var box = layer.ViewInfo.BoundBox;
                PaintFace(g, box, Math.Abs(box.Width - box.Height) < 1);
            }
            foreach (var scale in Scales)
                PaintScale(g, scale);
            foreach (var needle in Needles)
            {
                var s = needle.ArcScale ?? Scales[0];
                if (s == null)
                    continue;
                float a = s.ValueToAngle(s.Value);
                using (var pen = new Pen(Color.OrangeRed, 4))
                    g.DrawLine(pen, s.PointAt(a, -s.RadiusX + needle.StartOffset), s.PointAt(a, needle.EndOffset));
            }
            foreach (var cap in SpindleCaps)
            {
                var c = (cap.ArcScale ?? Scales[0])?.Center ?? new PointF2D(125, 125);
                g.FillEllipse(Brushes.DimGray, c.X - cap.Size.Width / 2, c.Y - cap.Size.Height / 2, cap.Size.Width, cap.Size.Height);
            }
            foreach (var marker in Markers)
            {
                var s = marker.ArcScale ?? Scales[0];
                if (s == null || !marker.Renderable || marker.Value == null)
                    continue;
                PaintMarker(g, s.PointAt(s.ValueToAngle(marker.Value.Value), marker.ShapeOffset));
            }
            PaintLabels(g);
        }

        private static void PaintScale(Graphics g, ArcScale s)
        {
            foreach (var item in s.Ranges)
            {
                var range = item as ArcScaleRange;
                if (range == null)
                    continue;
                float a0 = s.ValueToAngle(range.StartValue), a1 = s.ValueToAngle(range.EndValue);
                float thick = Math.Max((range.StartThickness + range.EndThickness) / 2f, 1f);
                float r = range.ShapeOffset - thick / 2f;
                if (a1 - a0 == 0)
                    continue;
                var color = range.AppearanceRange.ContentBrush?.PaintColor ?? Color.Gray;
                using (var pen = new Pen(color, thick))
                    g.DrawArc(pen, s.Center.X - s.RadiusX - r, s.Center.Y - s.RadiusY - r, 2 * (s.RadiusX + r), 2 * (s.RadiusY + r), a0, a1 - a0);
            }
            var textColor = s.AppearanceTickmarkText.TextBrush?.PaintColor ?? Color.White;
            var font = s.AppearanceTickmarkText.Font;
            var ticks = s.MajorTickValues();
            using (var pen = new Pen(textColor, 2))
            using (var brush = new SolidBrush(textColor))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < ticks.Length; i++)
                {
                    float a = s.ValueToAngle(ticks[i]);
                    g.DrawLine(pen, s.PointAt(a, s.MajorTickmark.ShapeOffset - 8), s.PointAt(a, s.MajorTickmark.ShapeOffset + 8));
                    var tp = s.PointAt(a, s.MajorTickmark.TextOffset);
                    g.DrawString(s.FormatTick(ticks[i]), font, brush, tp, format);
                    if (i + 1 < ticks.Length)
                    {
                        for (int m = 1; m <= s.MinorTickCount; m++)
                        {
                            float am = s.ValueToAngle(ticks[i] + (ticks[i + 1] - ticks[i]) * m / (s.MinorTickCount + 1));
                            g.DrawLine(Pens.Gray, s.PointAt(am, s.MinorTickmark.ShapeOffset - 3), s.PointAt(am, s.MinorTickmark.ShapeOffset + 3));
                        }
                    }
                }
            }
        }
    }
}
