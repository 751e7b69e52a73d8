// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Gauges.Digital display gauge and its layers; it shows its Text in DigitCount cells.
using System;
using System.Drawing;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Base;

namespace DevExpress.XtraGauges.Win.Gauges.Digital
{
    public class DigitalBackgroundLayerComponent : BaseGaugeElement
    {
        public PointF2D TopLeft { get; set; }
        public PointF2D BottomRight { get; set; } = new PointF2D(300f, 100f);
        public DigitalBackgroundShapeSetType ShapeType { get; set; }

        public ElementViewInfo ViewInfo
        {
            get { return new ElementViewInfo(RectangleF.FromLTRB(TopLeft.X, TopLeft.Y, BottomRight.X, BottomRight.Y)); }
        }
    }

    public class DigitalEffectLayerComponent : DigitalEffectLayer
    {
    }

    /// <summary>A digital display: Text right-aligned in DigitCount cells, lit with AppearanceOn's brush.</summary>
    public class DigitalGauge : BaseGaugeWin
    {
        private string text = "";
        private int digitCount = 5;

        internal DigitalGauge()
        {
            BackgroundLayers = new ComponentCollection<DigitalBackgroundLayerComponent>(this);
            EffectLayers = new ComponentCollection<DigitalEffectLayerComponent>(this);
        }

        public ComponentCollection<DigitalBackgroundLayerComponent> BackgroundLayers { get; }
        public ComponentCollection<DigitalEffectLayerComponent> EffectLayers { get; }
        public BaseShapeAppearance AppearanceOn { get; } = new BaseShapeAppearance();
        public BaseShapeAppearance AppearanceOff { get; } = new BaseShapeAppearance();
        public DigitalGaugeDisplayMode DisplayMode { get; set; }

        public int DigitCount
        {
            get { return digitCount; }
            set { digitCount = value; Changed(); }
        }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; Changed(); }
        }

        internal override RectangleF ModelBox
        {
            get
            {
                if (BackgroundLayers.Count > 0)
                    return BackgroundLayers[0].ViewInfo.BoundBox;
                return new RectangleF(0, 0, 50 * Math.Max(digitCount, 1) + 40, 100);
            }
        }

        internal override void PaintFrame(Graphics g)
        {
            var box = ModelBox;
            using (var brush = new SolidBrush(Color.FromArgb(20, 20, 20)))
                g.FillRectangle(brush, box);
            int cells = Math.Max(digitCount, 1);
            var inner = RectangleF.Inflate(box, -box.Height * 0.1f, -box.Height * 0.1f);
            float cell = inner.Width / cells;
            float size = Math.Max(Math.Min(cell * 1.3f, inner.Height * 0.7f), 1f);
            // A point or colon lights within the cell of the character before it.
            var shown = new System.Collections.Generic.List<string>();
            foreach (char ch in text)
            {
                if ((ch == '.' || ch == ':') && shown.Count > 0 && shown[shown.Count - 1].Length == 1)
                    shown[shown.Count - 1] += ch;
                else
                    shown.Add(ch.ToString());
            }
            while (shown.Count < cells)
                shown.Insert(0, " ");
            if (shown.Count > cells)
                shown.RemoveRange(0, shown.Count - cells);
            using (var font = new Font(FontFamily.GenericMonospace, size, FontStyle.Bold, GraphicsUnit.Pixel))
            using (var on = new SolidBrush(AppearanceOn.ContentBrush?.PaintColor ?? Color.Lime))
            using (var off = new SolidBrush(AppearanceOff.ContentBrush?.PaintColor ?? Color.FromArgb(40, 40, 40)))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (int i = 0; i < cells; i++)
                {
                    var r = new RectangleF(inner.X + i * cell, inner.Y, cell, inner.Height);
                    g.DrawString("8", font, off, r, format);
                    g.DrawString(shown[i].Substring(0, 1), font, on, r, format);
                    if (shown[i].Length > 1)
                        g.DrawString(shown[i].Substring(1), font, on, new RectangleF(r.Right - cell / 2f, r.Y, cell / 2f, r.Height), format);
                }
            }
            PaintLabels(g);
        }
    }
}
