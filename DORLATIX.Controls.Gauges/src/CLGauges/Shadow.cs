/*
 * Draws soft drop shadows and bevel strokes onto a Graphics surface. The three shadow methods
 * share one pattern: shift the target rectangle by the offset, paint the shape centered in a
 * larger scratch bitmap, apply Blur to that bitmap, then draw it unscaled so its center lands on
 * the shifted rectangle's center. The spare margin gives the blur room to spread without clipping.
 * The four bevel methods instead stroke an outline with a vertical gradient pen that is colored
 * only near the top and bottom edges.
 */
namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal static class Shadow
    {
        /// <summary>
        /// The bitmap is 8 times blurRadius larger than the rectangle in each dimension, leaving 4
        /// times blurRadius of margin on every side. Example: a 100 by 50 rectangle at X 10 with
        /// xOffset 0 and blurRadius 5 gives a 140 by 90 bitmap; the rectangle's center is 60, so
        /// the bitmap is drawn at X 60 minus 70, which is -10. The size check skips all drawing
        /// when a negative width or height leaves no positive bitmap size.
        /// </summary>
        public static void DrawBoxShadow(Graphics g, RectangleF rect, Brush shadowBrush, int xOffset, int yOffset = 5,
            int blurRadius = 5, int rectRadius = 5)
        {
            rect.X += xOffset;
            rect.Y += yOffset;

            Size BitmapSize = new Size((int)rect.Width + (blurRadius * 8), (int)rect.Height + (blurRadius * 8));

            if (BitmapSize.Width > 0 && BitmapSize.Height > 0)
            {
                using (Bitmap ShadowMap = new Bitmap(BitmapSize.Width, BitmapSize.Height))
                {
                    using (Graphics shadowGraph = Graphics.FromImage(ShadowMap))
                    {
                        shadowGraph.FillRoundedRectangle(shadowBrush, ((ShadowMap.Width / 2f) - (rect.Width / 2f)),
                            ((ShadowMap.Height / 2f) - (rect.Height / 2f)), rect.Width, rect.Height, (float)rectRadius);
                        ShadowMap.Blur(blurRadius);
                        g.DrawImageUnscaled(ShadowMap, (int)Math.Round((rect.Left + rect.Right) / 2 - ShadowMap.Width / 2f), (int)Math.Round((rect.Top + rect.Bottom) / 2 - ShadowMap.Height / 2f));
                    }                   
                }
            }
        }
        
        /// <summary>
        /// Sizes the scratch bitmap from the rectangle alone, twice its width and four times its
        /// height, truncating each side to an int before multiplying, so blurRadius does not widen
        /// it. The text is drawn centered both ways with no trimming. Example: an 80 by 20
        /// rectangle gives a 160 by 80 bitmap with the text box placed at 40, 30 inside it.
        /// </summary>
        public static void DrawTextShadow(Graphics g, RectangleF rect, Brush shadowBrush, int xOffset, int yOffset,
            int blurRadius, string text, Font font)
        {
            rect.X += xOffset;
            rect.Y += yOffset;

            Size BitmapSize = new Size((int)rect.Width * 2, (int)rect.Height * 4);

            if (BitmapSize.Width > 0 && BitmapSize.Height > 0)
            {
                using (Bitmap ShadowMap = new Bitmap(BitmapSize.Width, BitmapSize.Height))
                {
                    using (Graphics shadowGraph = Graphics.FromImage(ShadowMap))
                    {
                        RectangleF ShadowRectangle = new RectangleF(((ShadowMap.Width / 2f) - (rect.Width / 2f)), ((ShadowMap.Height / 2f) - (rect.Height / 2f)), rect.Width, rect.Height);
                        shadowGraph.DrawString(text, font, shadowBrush, ShadowRectangle, new StringFormat()
                        {
                            Trimming = StringTrimming.None,
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        });

                        ShadowMap.Blur(blurRadius);
                        g.DrawImageUnscaled(ShadowMap, (int)Math.Round((rect.Left + rect.Right) / 2 - ShadowMap.Width / 2f), (int)Math.Round((rect.Top + rect.Bottom) / 2 - ShadowMap.Height / 2f));
                    }
                }
            }
        }

        /// <summary>
        /// Follows DrawBoxShadow with a filled ellipse in place of the rounded rectangle and the
        /// same 4 times blurRadius margin per side, but every offset and the radius must be passed
        /// explicitly.
        /// </summary>
        public static void DrawEllipseShadow(Graphics g, RectangleF rect, Brush shadowBrush, int xOffset, int yOffset, int blurRadius)
        {
            rect.X += xOffset;
            rect.Y += yOffset;

            using (Bitmap ShadowMap = new Bitmap((int)rect.Width + (blurRadius * 8), (int)rect.Height + (blurRadius * 8)))
            {
                using (Graphics shadowGraph = Graphics.FromImage(ShadowMap))
                {
                    shadowGraph.FillEllipse(shadowBrush, ((ShadowMap.Width / 2f) - (rect.Width / 2f)),
                        ((ShadowMap.Height / 2f) - (rect.Height / 2f)), rect.Width, rect.Height);
                    ShadowMap.Blur(blurRadius);
                    g.DrawImageUnscaled(ShadowMap, (int)Math.Round((rect.Left + rect.Right) / 2 - ShadowMap.Width / 2f), (int)Math.Round((rect.Top + rect.Bottom) / 2 - ShadowMap.Height / 2f));
                }
            }
        }

        /// <summary>
        /// The brush spans the rectangle grown by lineThickness above and below, so the pen's width
        /// beyond the outline still falls inside the gradient. The blend holds highlightColor at
        /// both ends and is transparent from highlightPercentage to 1 minus highlightPercentage:
        /// with 0.2 the ring is colored across the outer fifth at top and bottom and clear in
        /// between. The four positions stay ascending only for values from 0 to 0.5.
        /// </summary>
        public static void DrawBevelHighlightEllipse(Graphics g, RectangleF rect, float highlightPercentage,
            float lineThickness, Color highlightColor)
        {
            using (LinearGradientBrush ShadowBrush = new LinearGradientBrush(RectangleF.Inflate(rect, 0, lineThickness), highlightColor, highlightColor, 270))
            {
                ColorBlend ShadowBlend = new ColorBlend(3);
                ShadowBlend.Colors = new Color[4] { highlightColor, Color.Transparent, Color.Transparent, highlightColor };
                ShadowBlend.Positions = new float[4] { 0, highlightPercentage, 1 - highlightPercentage, 1 };
                ShadowBrush.InterpolationColors = ShadowBlend;
                using (Pen trialPen = new Pen(ShadowBrush, lineThickness))
                {
                    g.DrawEllipse(trialPen, rect);
                }
            }
        }

        /// <summary>
        /// Builds the same gradient pen as DrawBevelHighlightEllipse but strokes a rounded
        /// rectangle with corner radius rectCornerRadius instead of an ellipse.
        /// </summary>
        public static void DrawBevelHighlight(Graphics g, RectangleF rect, float highlightPercentage,
            int rectCornerRadius, float lineThickness, Color highlightColor)
        {
            using (LinearGradientBrush ShadowBrush = new LinearGradientBrush(RectangleF.Inflate(rect, 0, lineThickness), highlightColor, highlightColor, 270))
            {
                ColorBlend ShadowBlend = new ColorBlend(3);
                ShadowBlend.Colors = new Color[4] {highlightColor, Color.Transparent, Color.Transparent, highlightColor};
                ShadowBlend.Positions = new float[4] {0, highlightPercentage, 1 - highlightPercentage, 1};
                ShadowBrush.InterpolationColors = ShadowBlend;
                using (Pen trialPen = new Pen(ShadowBrush, lineThickness))
                {
                    g.DrawRoundedRectangle(trialPen, rect, rectCornerRadius);
                }
            }
        }

        /// <summary>
        /// Builds the identical gradient pen and rounded-rectangle stroke as DrawBevelHighlight,
        /// with highlightColor at the top and bottom edges.
        /// </summary>
        public static void DrawBevelShadow(Graphics g, RectangleF rect, float highlightPercentage,
            int rectCornerRadius, float lineThickness, Color highlightColor)
        {
            using (LinearGradientBrush ShadowBrush = new LinearGradientBrush(RectangleF.Inflate(rect, 0, lineThickness), highlightColor, highlightColor, 270))
            {
                ColorBlend ShadowBlend = new ColorBlend(3);
                ShadowBlend.Colors = new Color[4] { highlightColor, Color.Transparent, Color.Transparent, highlightColor };
                ShadowBlend.Positions = new float[4] { 0, highlightPercentage, 1 - highlightPercentage, 1 };
                ShadowBrush.InterpolationColors = ShadowBlend;
                using (Pen trialPen = new Pen(ShadowBrush, lineThickness))
                {
                    g.DrawRoundedRectangle(trialPen, rect, rectCornerRadius);
                }
            }
        }

        /// <summary>
        /// Same gradient pen and ellipse stroke as DrawBevelHighlightEllipse.
        /// </summary>
        public static void DrawBevelShadowEllipse(Graphics g, RectangleF rect,
            float highlightPercentage, float lineThickness, Color highlightColor)
        {
            using (LinearGradientBrush ShadowBrush = new LinearGradientBrush(RectangleF.Inflate(rect, 0, lineThickness), highlightColor, highlightColor, 270))
            {
                ColorBlend ShadowBlend = new ColorBlend(3);
                ShadowBlend.Colors = new Color[4] { highlightColor, Color.Transparent, Color.Transparent, highlightColor };
                ShadowBlend.Positions = new float[4] { 0, highlightPercentage, 1 - highlightPercentage, 1 };
                ShadowBrush.InterpolationColors = ShadowBlend;
                using (Pen trialPen = new Pen(ShadowBrush, lineThickness))
                {
                    g.DrawEllipse(trialPen, rect);
                }
            }
        }
        
    }
}
