/*
 * Draws a state-indicator gauge as a coloured LED image, with the display range's name as a
 * caption below it. Setting Value runs CalculateState, which picks an LED image and an on/off flag
 * from the range's breakpoints. When either changes, it marks the background dirty and
 * invalidates; OnPaint then calls RenderBackground, which recomputes the state and draws through
 * DrawLedGauge. The LED images are shared statically per colour, while each instance keeps bitmaps
 * scaled to its LED size in _ScaledImages, emptied on graphics reset and on disposal.
 */
using DORLATIX.Channels;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Drawing.Drawing2D;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class CLLedGauge : CLGauge
    {
        /// <summary>
        /// Registry of the supported LED colours, keyed by the same Color each LedImage reports.
        /// Breakpoint colours not listed here are skipped by TryGetLedImage.
        /// </summary>
        public static readonly Dictionary<Color, LedImage> LedImages = new Dictionary<Color, LedImage>() 
            {
                { Color.Blue,   new BlueLEDImage() },
                { Color.Green,  new GreenLEDImage() },
                { Color.Red,    new RedLEDImage() },
                { Color.Yellow, new YellowLEDImage() },
                { Color.Orange, new OrangeLEDImage() },
                { Color.White,  new WhiteLEDImage() },                
            };

        private class BlueLEDImage : LedImage
        {
            public BlueLEDImage() : base("Blue", Color.Blue) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_BLUE_OFF;
        }
        
        private class GreenLEDImage : LedImage
        {
            public GreenLEDImage() : base("Green", Color.Green) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_GREEN_OFF;
        }
        
        private class RedLEDImage : LedImage
        {
            public RedLEDImage() : base("Red", Color.Red) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_RED_OFF;
        }

        private class YellowLEDImage : LedImage
        {
            public YellowLEDImage() : base("Yellow", Color.Yellow) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_YELLOW_OFF;
        }

        private class OrangeLEDImage : LedImage
        {
            public OrangeLEDImage() : base("Orange", Color.Orange) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_ORANGE_OFF;
        }

        private class WhiteLEDImage : LedImage
        {
            public WhiteLEDImage() : base("White", Color.White) { }
            public override System.Drawing.Image OffImage => Properties.Resources.LED_WHITE_OFF;
        }

        /// <summary>
        /// Shortcuts into LedImages; each indexes the dictionary, so the returned objects are the
        /// shared registry entries.
        /// </summary>
        public static LedImage Blue => LedImages[Color.Blue];
        public static LedImage Green => LedImages[Color.Green];
        public static LedImage Red => LedImages[Color.Red];
        public static LedImage Yellow => LedImages[Color.Yellow];
        public static LedImage Orange => LedImages[Color.Orange];
        public static LedImage White => LedImages[Color.White];

        /// <summary>
        /// CurrentImage is null until the constructor's CalculateState(null) call sets it to the
        /// default image, and DrawLedGauge dereferences it without a check.
        /// </summary>
        protected LedImage CurrentImage { get; set; }
        protected Color CurrentColor { get; set; }
        protected bool IsOn { get; set; }

        protected virtual bool TryGetLedImage(Color color, out LedImage img)
        {
            return LedImages.TryGetValue(color, out img);
        }
        protected virtual LedImage GetDefaultLedImage()
        {
            return LedImages[Color.White];
        }

        /// <summary>
        /// Per-instance scaled copies of each colour's off image, keyed by LedImage.Color. The
        /// entries own their bitmaps and are disposed by DisposeImageCache.
        /// </summary>
        protected readonly Dictionary<Color, Image> _ScaledImages = new Dictionary<Color, Image>();

        public CLLedGauge(CLGaugePanel panel) : base(panel)
        {
            // With no range, the state becomes the default white image switched off, which also
            // marks the background dirty.
            CalculateState(null);
            MinSize = new Size(35, 35);
        }

        /// <summary>
        /// 70% of the smaller side, truncated to a whole number; for example, a 100x60 control
        /// gives 42.
        /// </summary>
        private float LedSize => (int)(Math.Min(Width, Height) * 0.70);

        /// <summary>
        /// Centres the LED horizontally and within the top 80% of the height, leaving the bottom
        /// strip for the caption. For 100x60 this gives cx = 50 - 21 = 29, cy = 24 - 21 = 3, and a
        /// 42x42 rect ending at y = 45.
        /// </summary>
        private RectangleF CalcLedRect()
        {
            var cx = (float)this.Width / 2f - LedSize / 2f;
            var cy = (float)this.Height * 0.80f / 2f - LedSize / 2f;

            return new RectangleF(cx, cy, LedSize, LedSize);
        }

        protected virtual void DrawText(Graphics g, string text)
        {
            var ledRect = this.CalcLedRect();
            ledRect = Rectangle.Round(ledRect);
            // Zero-sized LED rects happen on very small controls; nothing is drawn then.
            if (ledRect.Width > 0 && ledRect.Height > 0)
            {
                g.CompositingMode = CompositingMode.SourceOver;
                // The caption area spans the full width below the LED, e.g. y 45 to 60 in the
                // 100x60 case, and the text is anchored at its top centre.
                var textRect = new RectangleF(0, ledRect.Bottom, this.Width, this.Height - ledRect.Bottom);
                var font = AutoscaleFont(this.Panel.Font, textRect, text, g, 7, 50);
                Effects.DrawStringWithOutline(
                    g,
                    text,
                    new PointF((textRect.Left + textRect.Right) / 2, textRect.Top),
                    font,
                    new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Near,
                    }
                );
            }
        }

        protected virtual void DrawLedGauge(Graphics g)
        {
            g.Clear(Color.Transparent);

            RectangleF ledRect = this.CalcLedRect();
            ledRect = Rectangle.Round(ledRect);

            // A single space stands in when there is no range, so the caption never receives an
            // empty string.
            var text = " ";
            if (this.Range != null)
            {
                text = this.Range.Name;
            }
            this.DrawText(g, text);

            // The scaled bitmap is built once per colour. The using block disposes the image
            // returned by OffImage after it has been copied into the new Bitmap.
            if(!_ScaledImages.TryGetValue(CurrentImage.Color, out var tmpimg))
            {
                using (var img = CurrentImage.OffImage)
                {
                    tmpimg = new Bitmap(img, System.Drawing.Size.Truncate(ledRect.Size));
                    _ScaledImages.Add(CurrentImage.Color, tmpimg);
                }
            }

            g.DrawImage(tmpimg, Rectangle.Truncate(ledRect));


            // The on state keeps the off image underneath and adds a glow plus a white centre on
            // top.
            if (IsOn)
            {
                var tmpcolor = this.CurrentColor;
                if (tmpcolor == Color.Green)
                {
                    tmpcolor = Color.LawnGreen;
                }
                // The glow rect grows 1.5 on each side and is then clamped to the control's bounds
                // so the shadow stays inside the drawing surface.
                float expand = 1.5f;
                // For a 42-wide LED the shadow radius is 4.
                var shadowradius = (int)ledRect.Width / 10;
                var shadowRect = RectangleF.Inflate(ledRect, expand, expand);
                if (shadowRect.X < 0) { shadowRect.X = 0; }
                if (shadowRect.Y < 0) { shadowRect.Y = 0; }
                if (shadowRect.Width > Width) { shadowRect.Width = Width; }
                if (shadowRect.Height > Height) { shadowRect.Height = Height; }

                // A negative inflate shrinks the rect: for 42 this is -6.3 per side, leaving a
                // white ellipse about 29.4 across in the middle of the LED.
                var trimvalue = ((float)ledRect.Width) * -0.15f;
                Shadow.DrawEllipseShadow(g, shadowRect, Cache.GetBrush(Color.FromArgb(255, tmpcolor)), 0, 0, shadowradius);

                g.FillEllipse(Brushes.White,
                    RectangleF.Inflate(ledRect, trimvalue, trimvalue)
                );
            }
        }

        public override void OnGraphicsReset()
        {
            // Scaled bitmaps belong to the old graphics setup, so they are dropped before the base
            // reset.
            this.DisposeImageCache();
            base.OnGraphicsReset();
        }

        protected override void RenderBackground()
        {
            if (this.BackgroundGraphics != null)
            {
                // State is recomputed before drawing, so a change to Range without a new Value
                // still shows. BackgroundDirty is cleared afterwards, so a dirty flag raised
                // inside CalculateState is covered by this same draw.
                this.CalculateState(this.Range);
                this.DrawLedGauge(this.BackgroundGraphics);
                this.BackgroundDirty = false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing is deferred until paint time, after CalculateState has flagged a change.
            if (BackgroundDirty)
            {
                RenderBackground();
            }
            base.OnPaint(e);
        }

        private DimensionedQuantity _Value;

        /// <summary>
        /// Starts from the default image switched off. A range with exactly one breakpoint shows
        /// that breakpoint's colour even below its threshold. The loop then lets every reached
        /// breakpoint override, so the last reached one in list order wins. A zero breakpoint needs
        /// a strictly greater value, a positive one needs at least its value, and a negative one
        /// never matches. For example, with [0 Green, 50 Red], 60 gives Red on, 30 gives Green on,
        /// and 0 gives white off.
        /// </summary>
        protected virtual void CalculateState(DisplayRange range)
        {
            bool isOn = false;
            LedImage img = this.GetDefaultLedImage();

            isOn = false;
            if (range != null)
            {
                if (range.Breakpoints.Count == 1)
                {
                    if (TryGetLedImage(range.Breakpoints[0].Color, out LedImage tmpimg))
                    {
                        img = tmpimg;
                        CurrentColor = tmpimg.Color;
                    }
                }
                foreach (var breakpoint in range.Breakpoints)
                {
                    if (breakpoint.Value.AsSelectedUnit == 0 && this.Value > breakpoint.Value
                        || breakpoint.Value.AsSelectedUnit > 0 && this.Value >= breakpoint.Value)
                    {
                        if (this.TryGetLedImage(breakpoint.Color, out LedImage tmpimg))
                        {
                            img = tmpimg;
                            CurrentColor = tmpimg.Color;
                            isOn = true;
                        }
                    }
                }
            }
            // Repaints only when the image or the on flag actually changed.
            if (img != CurrentImage
                || isOn != IsOn)
            {
                this.CurrentImage = img;
                this.IsOn = isOn;

                this.BackgroundDirty = true;
                this.Invalidate();
            }
        }

        public override DimensionedQuantity Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // _Value has to be stored before CalculateState runs, because CalculateState reads
                // this.Value, which returns _Value.
                if (value != _Value)
                {
                    _Value = value;
                    this.CalculateState(this.Range);

                    base.Value = value;
                }
            }
        }

        public override GaugeAddType GaugeType => GaugeAddType.StateIndicator;

        public override object Clone()
        {
            // The copy goes on the same panel, and Assign fills it from this instance.
            CLLedGauge ledgauge = new CLLedGauge(this.Panel);
            this.Assign(ledgauge);
            return ledgauge;
        }

        private void DisposeImageCache()
        {
            // Iterates over a snapshot of the keys, because removing entries while enumerating
            // Keys directly would throw.
            foreach (var key in _ScaledImages.Keys.ToArray())
            {
                var tmp = _ScaledImages[key];
                _ScaledImages.Remove(key);
                tmp.Dispose();
            }
        }

        public override GaugeHitType HitTest(PointF point)
        {
            GaugeHitType result = GaugeHitType.NoHit;
            // Only the selected gauge uses the base hit test; other gauges respond only inside the
            // LED circle.
            if (this == this.Panel.SelectedGauge)
            {
                result = base.HitTest(point);
            }
            else
            {
                RectangleF ledRect = this.CalcLedRect();
                // CalcLedRect works in control coordinates; adding Location moves it into the
                // panel space of point.
                ledRect.X += this.Location.X;
                ledRect.Y += this.Location.Y;
                // A hit means the distance from the LED centre is at most the radius, half the LED
                // width.
                if (Line.FindDistance(new PointF((ledRect.Left + ledRect.Right) / 2f, (ledRect.Top + ledRect.Bottom) / 2f), point) <= ledRect.Width / 2f)
                {
                    result = GaugeHitType.Gauge;
                }
            }
            return result;
        }

        public override void Dispose()
        {
            DisposeImageCache();
            base.Dispose();
        }
    }

    /// <summary>
    /// Describes one LED colour: a display name, the Color used as the lookup and cache key, and
    /// the image drawn for the off state.
    /// </summary>
    public abstract class LedImage
    {
        public string Name { get; private set; }
        public Color Color { get; set; }
        public abstract Image OffImage { get; }
        public LedImage(string name, Color color)
        {
            this.Name = name;
            this.Color = color;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
