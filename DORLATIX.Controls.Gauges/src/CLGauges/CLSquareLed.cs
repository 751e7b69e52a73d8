/*
 * Draws a square LED gauge: a fixed 26‑pixel square centred in the control, the range name below
 * it, and a coloured halo with a white inner square when the LED is on. The four nested image
 * classes only supply the "off" bitmap for their colour. DrawLedGauge reads the current image,
 * scales it once per colour into _ScaledImages, and calls DrawText before painting the square so
 * the text area lies under it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    internal class CLSquareLed : CLLedGauge
    {
        /// <summary>
        /// Shared by every instance. Lookups use Color equality, which also compares the colour's
        /// name, so a colour built from the same ARGB values does not match these named keys.
        /// </summary>
        private static readonly Dictionary<Color, LedImage> SquareLedImages = new Dictionary<Color, LedImage>()
        {
            { Color.Blue, new BlueSquareLEDImage() },
            { Color.Green, new GreenSquareLEDImage() },
            { Color.Yellow, new YellowSquareLEDImage() },
            { Color.Red, new RedSquareLEDImage() }
        };

        /// <summary>
        /// Only the off state comes from a resource; the lit look is painted over it in
        /// DrawLedGauge.
        /// </summary>
        private class BlueSquareLEDImage : LedImage
        {
            public BlueSquareLEDImage() : base("Blue", Color.Blue)
            { }

            public override Image OffImage
            {
                get { return Properties.Resources.SQ_BLUE_LED_OFF; }
            }
        }

        private class GreenSquareLEDImage : LedImage
        {
            public GreenSquareLEDImage() : base("Green", Color.Green)
            { }

            public override Image OffImage
            {
                get { return Properties.Resources.SQ_GREEN_LED_OFF; }
            }
        }

        private class YellowSquareLEDImage : LedImage
        {
            public YellowSquareLEDImage() : base("Yellow", Color.Yellow)
            { }

            public override Image OffImage
            {
                get { return Properties.Resources.SQ_YELLOW_LED_OFF; }
            }
        }

        private class RedSquareLEDImage : LedImage
        {
            public RedSquareLEDImage() : base("Red", Color.Red)
            { }

            public override Image OffImage
            {
                get { return Properties.Resources.SQ_RED_LED_OFF; }
            }
        }

        public CLSquareLed(CLGaugePanel panel)
            : base(panel)
        {
            TemplateIgnore = true;

            Readonly = true;
        }

        protected override LedImage GetDefaultLedImage()
        {
            // Uses the indexer rather than TryGetValue, so removing the green entry would make
            // this throw.
            return SquareLedImages[Color.Green];
        }

        protected override bool TryGetLedImage(Color color, out LedImage img)
        {
            // Returns false for any colour other than the four keys, leaving img null.
            return SquareLedImages.TryGetValue(color, out img);
        }

        protected override void DrawText(Graphics g, string text)
        {
            // Must stay equal to LED_RADIUS in DrawLedGauge, or the text band and the drawn square
            // would overlap or drift apart.
            int HLED_LED_RADIUS = 26;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // The caller sets SourceCopy before this call, and this SourceOver setting stays in
            // force afterwards, so the image and halo drawn next are blended too.
            g.CompositingMode = CompositingMode.SourceOver;

            // Example: Height 60 gives a top of 30 − 13 = 17 and a bottom of 43, so with the
            // 6‑pixel separator (26/4) the text band runs from 49 over the last 11 pixels.
            RectangleF circleRectangle = new RectangleF(Width / 2f - HLED_LED_RADIUS / 2, Height / 2f - HLED_LED_RADIUS / 2, HLED_LED_RADIUS, HLED_LED_RADIUS);
            circleRectangle = Rectangle.Round(circleRectangle);

            int separatorLength = HLED_LED_RADIUS / 4;

            RectangleF realAreaSpace = new RectangleF(
                0,
                circleRectangle.Bottom + separatorLength,
                Width,
                Height - (circleRectangle.Bottom + separatorLength));

            Font font = CLGauge.AutoscaleFont(Panel.Font, realAreaSpace, text, g, 0.5f, 100.0f, null);

            StringFormat sf = new StringFormat(StringFormat.GenericDefault);
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            g.DrawString(text, font, Brushes.White, realAreaSpace, sf);
        }

        protected override void DrawLedGauge(Graphics g)
        {
            g.Clear(Color.Transparent);
            g.CompositingMode = CompositingMode.SourceCopy;

            int LED_RADIUS = 26;

            RectangleF circleRectangle = new RectangleF(Width / 2f - LED_RADIUS / 2, Height / 2f - LED_RADIUS / 2, LED_RADIUS, LED_RADIUS);
            circleRectangle = Rectangle.Round(circleRectangle);

            if (circleRectangle.Width > 0 && circleRectangle.Height > 0)
            {
                string text = " ";
                if (Range != null)
                {
                    text = Range.Name;
                }

                DrawText(g, text);

                Image img;

                // The cache is keyed by colour alone, which holds only because the square size is
                // constant.
                if (!_ScaledImages.TryGetValue(CurrentImage.Color, out img))
                {
                    // The resource image is disposed once the resized bitmap exists; only the copy
                    // is cached.
                    using (Image resized = CurrentImage.OffImage)
                    {
                        img = new Bitmap(resized, System.Drawing.Size.Truncate(circleRectangle.Size));
                        _ScaledImages.Add(CurrentImage.Color, img);
                    }
                }

                g.DrawImage(img, Rectangle.Truncate(circleRectangle));

                if (IsOn)
                {
                    Color halo = CurrentColor;
                    // LawnGreen is used for the halo instead of plain green.
                    if (halo == Color.Green)
                        halo = Color.LawnGreen;

                    // The halo box is 8 pixels larger on each side, so 42 × 42 around the 26‑pixel
                    // square.
                    Shadow.DrawBoxShadow(g, RectangleF.Inflate(circleRectangle, 8, 8), Cache.GetBrush(Color.FromArgb(255, halo)), 0, 0, 10, 0);

                    // Inset by 2 pixels on each side, giving a 22‑pixel white square with corner
                    // radius 5 over the off image.
                    GraphicsExtension.FillRoundedRectangle(g, Brushes.White, RectangleF.Inflate(circleRectangle, -2, -2), 5);
                }
            }
        }
    }
}
