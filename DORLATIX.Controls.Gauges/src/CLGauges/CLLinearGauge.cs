/*
 * Draws a linear bar gauge whose orientation follows its current shape: it is horizontal when
 * Width exceeds Height, otherwise vertical. GetGaugeRectangle fits a fixed-proportion body into
 * the control, GaugeScale derives a pixel scale from that body, and CalcLayout splits the body
 * into a header, a content band and a footer. The content band holds a tick strip, the indicator
 * strip and a second tick strip. OnPaint rebuilds the cached background (frame, logo, labels,
 * ticks) only when BackgroundDirty is set, then redraws the value fill and overlays triangle
 * markers. Orientation is recomputed on every call, so all layout methods agree only while the
 * size stays unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Diagnostics;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    using Graphics = System.Drawing.Graphics;

    public class CLLinearGauge : _CLLinearRangedGauge
    {
        /// <summary>
        /// Width-to-height ratio of the logo bitmap. It is computed once so the logo can be scaled
        /// to a target width without distortion.
        /// </summary>
        static private readonly float logoAR;
        private static Bitmap GetLogoBitmap()
        {
            return Properties.Resources.new_brirolio_logo;
        }
        /// <summary>
        /// Loads the logo only to read its dimensions, then disposes it. RenderBackground fetches
        /// and disposes its own copy on each render.
        /// </summary>
        static CLLinearGauge()
        {
            using (var b = GetLogoBitmap()) {
                logoAR = (float)b.Width / b.Height;
            }
        }

        public CLLinearGauge(CLGaugePanel panel)
            : base(panel)
        {
            // Default range is 0 to 100 with no unit and 5 ticks.
            Range = new DisplayRange("", new DimensionedQuantity(0, null), new DimensionedQuantity(100, null)) { Ticks = 5 };
        }

        /// <summary>
        /// A square control counts as vertical.
        /// </summary>
        public bool IsHorizontal
        {
            get { return Width > Height; }
        }

        /// <summary>
        /// Hit testing a linearized gauge. The selected gauge will use the standard gauge-based hit testing;
        /// the un-selected gauges need to calculate their hit testing in a non-circular fashion.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override GaugeHitType HitTest(PointF point)
        {
            // The selected gauge defers to the base hit test. Any other gauge only reports Gauge
            // or NoHit against its body rectangle.
            GaugeHitType hitType = GaugeHitType.NoHit;
            if (this == Panel.SelectedGauge) {
                // For the selected gauge, use the standard hit testing
                hitType = base.HitTest(point);
            } else {
                RectangleF gaugeRect = CalcLayout().GaugeRect;
                // CalcLayout works in the control's own coordinates, so the body is shifted by
                // Location before the test. The point is therefore expected in the parent's
                // coordinates.
                gaugeRect = new RectangleF(gaugeRect.Left + Location.X, gaugeRect.Top + Location.Y, gaugeRect.Width, gaugeRect.Height);
                if (gaugeRect.Contains(point)) {
                    hitType = GaugeHitType.Gauge;
                }
            }
            return hitType;
        }

        public override AutoDivisionsInfo DivisionInfo
        {
            get { return new AutoDivisionsInfo(0, 4, 4, 13); }
        }

        /// <summary>
        /// Converts a click inside the gauge body into a range value and raises OnRangeClicked,
        /// then always forwards to the base handler. The test uses GaugeRect rather than
        /// IndicatorRect. A click beside the indicator strip gives a fraction below 0 or above 1,
        /// and that fraction is not clamped.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            LayoutInfo layout = CalcLayout();
            if (layout.GaugeRect.Contains(e.Location)) {
                double value;
                if (IsHorizontal) {
                    double min = Range.Min.AsSelectedUnit;
                    double range = Range.Max.AsSelectedUnit - min;
                    // Horizontal fraction runs left to right across the indicator strip. For
                    // example, with Left 100, Right 300 and X 150, frac is 0.25, which gives 25 on
                    // a 0 to 100 range.
                    double frac = (float)(e.X - layout.IndicatorRect.Left) / (float)(layout.IndicatorRect.Right - layout.IndicatorRect.Left);
                    value = range * frac + min;
                    OnRangeClicked(new DimensionedQuantity(value, GetSelectedUnit()), new DimensionedQuantity(), Range);
                } else {
                    double min = Range.Min.AsSelectedUnit;
                    double range = Range.Max.AsSelectedUnit - min;
                    // Vertical fraction is measured upward from the bottom. For example, with
                    // Bottom 400, Top 200 and Y 350, frac is (350-400)/(200-400) = 0.25.
                    double frac = (float)(e.Y - layout.IndicatorRect.Bottom) / (float)(layout.IndicatorRect.Top - layout.IndicatorRect.Bottom);
                    value = range * frac + min;
                    OnRangeClicked(new DimensionedQuantity(value, GetSelectedUnit()), new DimensionedQuantity(), Range);
                }
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Fits a body of fixed aspect ratio inside the control, then shrinks it to 95% width and
        /// 90% height and centres it. For example, a 515x100 horizontal control is height-limited
        /// to 257.35x100, shrunk to 244.5x90, placed at X 135.3, and raised by 4.5 to Y 0.5.
        /// </summary>
        private RectangleF GetGaugeRectangle()
        {
            // Lock into the same ratio for the gauge body as for outer panel
            float ar = 0.5037037F;

            if (IsHorizontal)
                ar = 2.5735295F;
            else
                ar = 0.5037037F;

            // First assumes the width limits the body. If the resulting height would not fit, the
            // height limits it instead.
            SizeF size = new SizeF(Width, Width / ar);
            if (size.Height > Height)
                size = new SizeF(Height * ar, Height);

            float panelOffset = 0;
            if (IsHorizontal) {
                size = new SizeF(size.Width * 0.95F, size.Height * 0.9F);
                // Only the horizontal body is shifted up, by 5% of its shrunk height.
                panelOffset += (-size.Height * 0.05F);
            } else {
                size = new SizeF(size.Width * 0.95F, size.Height * 0.9F);
            }
            return new RectangleF(Width / 2f - size.Width / 2, Height / 2f - size.Height / 2 + panelOffset, size.Width, size.Height);
        }

        /// <summary>
        /// Gauge scale is the pixels-per-unit scale. The unit dimension will be a half-dimension (half the height or half the width).
        /// For a normal (vertically oriented) gauge, this will be the width of the gauge; for an expanded (horizontally oriented) gauge, this will be the height of the gauge.
        /// </summary>
        float GaugeScale
        {
            // Half the body's short side divided by 100. A horizontal body 90 pixels high gives
            // 45/100 = 0.45, so tick lines drawn with a 0.5*scale pen are 0.225 pixels wide.
            get
            {
                RectangleF g = GetGaugeRectangle();
                // Start with the width (range vertical); use the length (range horizontal) for rotated gauges
                float baseWidth = (float)g.Width / 2;
                if (IsHorizontal)
                    baseWidth = (float)g.Height / 2;
                // Scale from mm to units
                return baseWidth / 100;
            }
        }

        /// <summary>
        /// Rectangles in control coordinates produced by CalcLayout. TicsRect1 and TicsRect2 lie on
        /// either side of IndicatorRect, and FooterRect places the vertical gauge's logo.
        /// </summary>
        private struct LayoutInfo
        {
            public RectangleF HeaderRect { get; internal set; }
            public RectangleF ContentRect;
            public RectangleF FooterRect { get; set; }
            public RectangleF GaugeRect;
            public RectangleF TicsRect1;
            public RectangleF TicsRect2;
            public RectangleF IndicatorRect;
        }

        private LayoutInfo CalcLayout()
        {
            float scale = GaugeScale;
            RectangleF g = GetGaugeRectangle();

            // One third: the content band is split into three equal slices, tick strip, indicator
            // and tick strip.
            float gaugeHdFraction = 4 / 12F;

            RectangleF header = new RectangleF();
            RectangleF content = new RectangleF();
            if (IsHorizontal) {
                // Horizontal header occupies 5% to 20% of the body height. Content nominally runs
                // from 7.5% to 92.5%.
                header = new RectangleF(g.X + g.Width * 0.05F, g.Y + g.Height * 0.05F, g.Width * 0.9f, g.Height * 0.15f);
                content = new RectangleF(header.Left, g.Y + g.Height * 0.075F, header.Width, g.Height * 0.85f);
            } else {
                // Vertical header occupies 2.5% to 15% of the body height. Content starts 10% of
                // the height below the header and ends 10% above the body bottom.
                header = new RectangleF(g.X + g.Width * 0.1f, g.Y + g.Height * 0.025f, g.Width * 0.8f, g.Height * 0.125f);
                content = RectangleF.FromLTRB(header.Left, header.Bottom + g.Height * 0.1f, header.Right, g.Bottom - g.Height * 0.1f);
            }
            // Horizontal content always starts inside the header, so its top is pushed down to the
            // header bottom. For a 90-pixel body, content spans 18 to 83.25 relative to the body
            // top instead of 6.75 to 83.25.
            if (content.IntersectsWith(header))
                content = RectangleF.FromLTRB(content.Left, header.Bottom, content.Right, content.Bottom);


            RectangleF ticsRect1 = new RectangleF(content.X, content.Y, content.Width, content.Height);
            RectangleF ticsRect2 = new RectangleF(content.X, content.Y, content.Width, content.Height);
            RectangleF indRect = RectangleF.Empty;
            RectangleF footer;
            if (IsHorizontal) {
                // Horizontal slices are stacked top to bottom: labels, indicator, labels.
                ticsRect1 = RectangleF.FromLTRB(content.Left, content.Top, content.Right, content.Top + content.Height * gaugeHdFraction);
                ticsRect2 = RectangleF.FromLTRB(content.Left, content.Top + content.Height * gaugeHdFraction * 2, content.Right, content.Bottom);
                indRect = RectangleF.FromLTRB(content.Left, content.Top + content.Height * gaugeHdFraction * 1, content.Right, content.Top + content.Height * gaugeHdFraction * 2);
                footer = RectangleF.FromLTRB(header.Left, ticsRect2.Bottom, header.Right, content.Bottom);
            } else {
                // Vertical slices run left to right: labels, indicator, labels. The footer takes
                // the space below the content.
                ticsRect1 = RectangleF.FromLTRB(content.Left, content.Top, content.Left + content.Width * gaugeHdFraction, content.Bottom);
                indRect = RectangleF.FromLTRB(content.Left + content.Width * gaugeHdFraction * 1, content.Top, content.Left + content.Width * gaugeHdFraction * 2, content.Bottom);
                ticsRect2 = RectangleF.FromLTRB(content.Left + content.Width * gaugeHdFraction * 2, content.Top, content.Right, content.Bottom);
                footer = RectangleF.FromLTRB(header.Left, content.Bottom, header.Right, g.Bottom);
            }

            return new LayoutInfo() {
                HeaderRect = header,
                ContentRect = content,
                FooterRect = footer,
                GaugeRect = g,
                IndicatorRect = indRect,
                TicsRect1 = ticsRect1,
                TicsRect2 = ticsRect2,
            };
        }

        /// <summary>
        /// Builds the static part of the gauge. Drawing order is shadow, rubber square, black
        /// rounded panel behind the content, logo, name and unit labels, precision warning, then
        /// tick labels and lines.
        /// </summary>
        private void RenderBackground(Graphics g)
        {
            float scale = GaugeScale;

            DimensionedQuantity[] ticMarks = null;
            bool misaligned = false;
            // Ticks are skipped when Min equals Max, because every position fraction divides by
            // Max minus Min.
            if (Range.Min != Range.Max) {
                ticMarks = CalcTicMarks();
                misaligned = AreTickMarksMisaligned();
            }

            LayoutInfo layout = CalcLayout();
            RectangleF gaugeRect = layout.GaugeRect;

            // Draw a drop shadow
            Shadow.DrawBoxShadow(g, gaugeRect, Brushes.Black, 0, 5, 5, 5);

            DrawRubberBackgroundSquare(g, gaugeRect);

            using (Bitmap logo = GetLogoBitmap()) {
                SizeF logoSize = SizeF.Empty;
                if (IsHorizontal) {
                    // Horizontal logo is 20% of the header width. It is drawn later, centred in
                    // the header, only if it clears the label text.
                    logoSize = new SizeF(layout.HeaderRect.Width * 0.2f, layout.HeaderRect.Width * 0.2f / logoAR);

                    // The panel behind the content band extends past the band by 2.5% of its width
                    // on each side horizontally, or 5.5% of its height above and below vertically.
                    var rect = RectangleF.Inflate(layout.ContentRect, layout.ContentRect.Width * 0.025f, 0);
                    Shadow.DrawBoxShadow(g, rect, Brushes.Black, 0, 3, 5, 5);
                    g.FillRoundedRectangle(Brushes.Black, rect, 5);
                } else {
                    // Vertical logo is half the footer width, with its height taken from the
                    // header width, and its top sits at the footer's vertical midpoint. Both
                    // rectangles span the same left and right edges, so the proportions are kept.
                    logoSize = new SizeF(layout.FooterRect.Width * 0.5f, layout.HeaderRect.Width * 0.5f / logoAR);
                    if (logoSize.Width > 0 && logoSize.Height > 0) {
                        RectangleF rect = new RectangleF((layout.HeaderRect.Left + layout.HeaderRect.Right) / 2 - logoSize.Width / 2, (layout.FooterRect.Top + layout.FooterRect.Bottom) / 2, logoSize.Width, logoSize.Height);
                        g.DrawImage(logo, rect, new RectangleF(0, 0, logo.Width, logo.Height), GraphicsUnit.Pixel);
                    }

                    var rect2 = RectangleF.Inflate(layout.ContentRect, 0, layout.ContentRect.Height * 0.055f);
                    Shadow.DrawBoxShadow(g, rect2, Brushes.Black, 0, 3, 5, 5);
                    g.FillRoundedRectangle(Brushes.Black, rect2, 5);
                }

                // Unit suffix such as "(V)", left empty when no unit is selected.
                string unitAppend = "";
                var unit = GetSelectedUnit();
                if (unit != null) {
                    unitAppend = "(" + unit.Abbreviation + ")";
                }
                if (IsHorizontal) {
                    var rect1 = RectangleF.FromLTRB(layout.HeaderRect.Left, layout.HeaderRect.Top, (layout.HeaderRect.Left + layout.HeaderRect.Right) / 2, layout.HeaderRect.Bottom);
                    var rect2 = RectangleF.FromLTRB((layout.HeaderRect.Left + layout.HeaderRect.Right) / 2, layout.HeaderRect.Top, layout.HeaderRect.Right, layout.HeaderRect.Bottom);
                    // Name goes in the left half of the header and the unit in the right half.
                    // Both use one font, autoscaled to fit the name.
                    var labelFont = CLGauge.AutoscaleFont(Panel.Font, rect1, Range.Name, g);
                    g.DrawString(Range.Name, labelFont, Brushes.White, rect1, new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center });
                    g.DrawString(unitAppend, labelFont, Brushes.White, rect2, new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center });
                    if (misaligned) {
                        var warnRect = layout.HeaderRect;
                        string warnText = "⚠ PRECISION";
                        var warnFont = CLGauge.AutoscaleFont(labelFont, warnRect, warnText, BackgroundGraphics);
                        BackgroundGraphics.DrawString(warnText, warnFont, Brushes.OrangeRed, warnRect, new StringFormat(StringFormat.GenericDefault) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    }
                    if (logoSize.Width > 0 && logoSize.Height > 0) {
                        var logoRect = new RectangleF((layout.HeaderRect.Left + layout.HeaderRect.Right) / 2 - logoSize.Width / 2, (layout.HeaderRect.Top + layout.HeaderRect.Bottom) / 2 - logoSize.Height / 2, logoSize.Width, logoSize.Height);

                        // The half-header rectangles are narrowed to the measured text extents, so
                        // the logo overlap test uses only the space the text really covers.
                        var labelSize = g.MeasureString(Range.Name, labelFont);
                        rect1.Width = labelSize.Width;
                        labelSize = g.MeasureString(unitAppend, labelFont);
                        rect2 = RectangleF.FromLTRB(rect2.Right - labelSize.Width, rect2.Top, rect2.Right, rect2.Right);
                        if (!logoRect.IntersectsWith(rect1) && !logoRect.IntersectsWith(rect2))
                            g.DrawImage(logo, logoRect, new RectangleF(0, 0, logo.Width, logo.Height), GraphicsUnit.Pixel);
                    }
                } else {
                    // Vertical header shows the name and unit on two centred lines.
                    string headerText = Range.Name + "\r\n" + unitAppend;
                    var labelFont = CLGauge.AutoscaleFont(Panel.Font, layout.HeaderRect, headerText, g);
                    g.DrawString(headerText, labelFont, Brushes.White, layout.HeaderRect, new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    if (misaligned) {
                        var warnRect = layout.ContentRect;
                        // Vertical warning text is confined to the middle 60% of the content
                        // width.
                        warnRect.Inflate(-warnRect.Width * 0.2F, 0);
                        string warnText = "⚠ PRECISION";
                        var warnFont = CLGauge.AutoscaleFont(labelFont, warnRect, warnText, BackgroundGraphics);
                        BackgroundGraphics.DrawString(warnText, warnFont, Brushes.OrangeRed, warnRect, new StringFormat(StringFormat.GenericDefault) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    }
                }
            }
            // Draw the tics
            StringBuilder sb = new StringBuilder();
            if (ticMarks != null) {
                foreach (var t in ticMarks) {
                    sb.Append(MakeTicString(t));
                    if (IsHorizontal) {
                        sb.Append("\t");
                    } else {
                        sb.Append("\r\n\r\n");
                    }
                }

                var ticFont = Cache.GetFont(Panel.GaugeFontFamily, 1f, FontStyle.Regular);
                ticFont = CLGauge.AutoscaleFont(ticFont, layout.TicsRect1, sb.ToString(), g);
                DrawTics(g, layout.TicsRect1, ticFont, ticMarks, scale, layout, false);
                DrawTics(g, layout.TicsRect2, ticFont, ticMarks, scale, layout, true);
            }
        }

        /// <summary>
        /// Returns the label rectangle for one tick plus the two endpoints of its tick line across
        /// the indicator strip. The tick's position is its fraction of the range. For example, tick
        /// 25 on 0 to 100 in a strip at X 10 and width 200 centres at X 60, so a 20-pixel label
        /// spans 50 to 70.
        /// </summary>
        private Tuple<RectangleF, PointF, PointF> CalcTicTextRect(Graphics g, RectangleF ticsRect, Font ticFont, DimensionedQuantity ticMark, float scale, LayoutInfo layout, out StringFormat format, out string text)
        {
            RectangleF tRect = RectangleF.Empty;
            PointF tPoint1 = new PointF();
            PointF tPoint2 = new PointF();
            text = MakeTicString(ticMark);
            SizeF size = g.MeasureString(text, ticFont);
            float frac = (float)((ticMark.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit));
            format = new StringFormat();
            if (IsHorizontal) {
                tRect = new RectangleF(new PointF(ticsRect.X + (frac * ticsRect.Width - size.Width / 2), ticsRect.Top), new SizeF(size.Width, ticsRect.Height));
                format.Alignment = StringAlignment.Center; format.LineAlignment = StringAlignment.Center;
                // Line endpoints are taken before any edge clamping, so the tick line stays at the
                // tick's true position even when its label is shifted.
                tPoint1 = new PointF((tRect.Left + tRect.Right) / 2, layout.IndicatorRect.Y);
                tPoint2 = new PointF((tRect.Left + tRect.Right) / 2, layout.IndicatorRect.Bottom);
                // Labels that would overhang the content band are pulled inside it. The alignment
                // is switched to Near or Far so the text hugs that edge.
                if (tRect.Left < layout.ContentRect.Left) {
                    tRect.X = layout.ContentRect.Left;
                    format.Alignment = StringAlignment.Near;
                }
                if (tRect.Right > layout.ContentRect.Right) {
                    tRect.X = layout.ContentRect.Right - tRect.Width;
                    format.Alignment = StringAlignment.Far;
                }
            } else {
                // Invert the gauge for vert bars (low values at bottom)
                frac = 1 - frac;
                // Vertical labels span the full strip width and are centred vertically on the tick
                // position.
                tRect = new RectangleF(ticsRect.X, ticsRect.Y + (frac * ticsRect.Height - size.Height / 2), ticsRect.Width, size.Height);
                format.Alignment = StringAlignment.Center; format.LineAlignment = StringAlignment.Center;
                tPoint1 = new PointF(layout.IndicatorRect.X, (tRect.Top + tRect.Bottom) / 2);
                tPoint2 = new PointF(layout.IndicatorRect.Right, (tRect.Top + tRect.Bottom) / 2);
            }
            return new Tuple<RectangleF, PointF, PointF>(tRect, tPoint1, tPoint2);
        }

        /// <summary>
        /// The last label is always drawn. Every other label is skipped if it would overlap the
        /// last label or the most recently drawn label. Tick lines are drawn for every mark
        /// regardless.
        /// </summary>
        private void DrawTics(Graphics g, RectangleF ticsRect, Font ticFont, DimensionedQuantity[] ticMarks, float scale, LayoutInfo layout, bool invert)
        {
            #region tic rects

            var lastcalib = ticMarks.LastOrDefault();

            RectangleF lastRect = CalcTicTextRect(g, ticsRect, ticFont, lastcalib, scale, layout, out var none, out var strNone).Item1;
            RectangleF prevRect = RectangleF.Empty;
            foreach (var tic in ticMarks.Select((v, i) => new { v, i })) {
                bool overlapping = false;
                var result = CalcTicTextRect(g, ticsRect, ticFont, tic.v, scale, layout, out var format, out var tString1);
                RectangleF tRect = result.Item1;
                PointF tPoint1 = result.Item2, tPoint2 = result.Item3;
                if (tic.i != ticMarks.Length - 1) {
                    if (tRect.IntersectsWith(lastRect))
                        overlapping = true;
                    if (tRect.IntersectsWith(prevRect))
                        overlapping = true;
                }
                if (!overlapping) {
                    g.DrawString(tString1, ticFont, Brushes.White, tRect, format);
                    // Only drawn labels advance prevRect, so a skipped label does not block the
                    // next one.
                    prevRect = tRect;
                }
                Pen whitePen = Cache.GetPen(Color.White, 0.5f * scale, DashStyle.Solid);
                g.DrawLine(whitePen, tPoint1, tPoint2);
            }
            #endregion
        }
        /// <summary>
        /// Fills the indicator strip up to the current value, coloured by the range breakpoints.
        /// Band k runs from breakpoint k to breakpoint k+1. The first band starts at 0 and the last
        /// ends at 1, whatever their breakpoint values.
        /// </summary>
        private void RenderIndicator(Graphics g)
        {
            LayoutInfo layout = CalcLayout();

            if (Range == null)
                return;

            float valueFrac = (float)((Value.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit));

            for (int i = 1; i <= Range.Breakpoints.Count; i++) {
                float bottom = 0;
                if (i > 1)
                    bottom = (float)((Range.Breakpoints[i - 1].Value.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit));
                float top = 1;
                if (i < Range.Breakpoints.Count)
                    top = (float)((Range.Breakpoints[i].Value.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit));
                // Stop at the value
                top = Math.Min(valueFrac, top);

                if (bottom < top) {
                    var color = Range.Breakpoints[i - 1].Color;
                    // Band colours are drawn at alpha 200.
                    color = Color.FromArgb(200, color);
                    var fillBrush = Cache.GetBrush(color);

                    RectangleF fillRect = new RectangleF();
                    if (IsHorizontal) {
                        // Fill grows from the left when horizontal and from the bottom when
                        // vertical. It extends one pixel past the strip on both long edges.
                        fillRect = RectangleF.FromLTRB(
                            layout.IndicatorRect.X + layout.IndicatorRect.Width * bottom,
                            layout.IndicatorRect.Y - 1,
                            layout.IndicatorRect.X + layout.IndicatorRect.Width * top,
                            layout.IndicatorRect.Bottom + 1);
                    } else {
                        fillRect = RectangleF.FromLTRB(
                            layout.IndicatorRect.X - 1,
                            layout.IndicatorRect.Bottom - layout.IndicatorRect.Height * top,
                            layout.IndicatorRect.Right + 1,
                            layout.IndicatorRect.Bottom - layout.IndicatorRect.Height * bottom);
                    }
                    if (fillRect.Width > 0 && fillRect.Height > 0) {
                        // An OverflowException from the fill is logged with the rectangle rather
                        // than thrown, and the remaining bands are still drawn.
                        try {
                            g.FillRectangle(fillBrush, fillRect);
                        } catch (OverflowException ex) {
                            Logger.Log(ex, $"Error filling CLLinearGauge indicator. Rect: {fillRect}");
                        }
                    }
                }
            }
        }

        protected override void RenderBackground()
        {
            // If the background surface does not exist yet, nothing is drawn and BackgroundDirty
            // stays set, so the next paint tries again.
            if (BackgroundGraphics != null) {
                ClearBackground();
                RenderBackground(BackgroundGraphics);
                BackgroundDirty = false;
            }
        }

        /// <summary>
        /// Draws a pair of triangles on opposite edges of the indicator strip at the given value.
        /// Invalid values draw nothing. The fraction is clamped to 0..1, so out-of-range values pin
        /// the markers to the ends. For example, 130 on 0 to 100 sits at the right end, and a
        /// vertical 25 sits 75% of the way down from the top.
        /// </summary>
        private void RenderTriangleIndicator(Graphics g, DimensionedQuantity value, Color color)
        {
            if (value.IsValid()) {
                LayoutInfo layout = CalcLayout();
                if (IsHorizontal) {
                    // Horizontal LED
                    double min = Range.Min.AsSelectedUnit;
                    double range = Range.Max.AsSelectedUnit - min;
                    double frac = (value.AsSelectedUnit - min) / range;
                    // Range checks
                    frac = Math.Min(1, frac);
                    frac = Math.Max(0, frac);
                    double x = (layout.IndicatorRect.Right - layout.IndicatorRect.Left) * frac + layout.IndicatorRect.Left;
                    // Triangle size is a third of the strip's thickness. Positions are truncated
                    // to whole pixels.
                    float ltScale = (float)layout.IndicatorRect.Height / 3;
                    Triangle.FillTriangle(g, Cache.GetBrush(color), new Point((int)x, (int)layout.IndicatorRect.Top), ltScale, 180);
                    Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1), 1, DashStyle.Solid), new Point((int)x, (int)layout.IndicatorRect.Top), ltScale, 180);
                    Triangle.FillTriangle(g, Cache.GetBrush(color), new Point((int)x, (int)layout.IndicatorRect.Bottom), ltScale, 0);
                    Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1), 1, DashStyle.Solid), new Point((int)x, (int)layout.IndicatorRect.Bottom), ltScale, 0);
                } else {
                    // Vertical LED
                    double min = Range.Min.AsSelectedUnit;
                    double range = Range.Max.AsSelectedUnit - min;
                    double frac = 1 - (value.AsSelectedUnit - min) / range;
                    // Range checks
                    frac = Math.Min(1, frac);
                    frac = Math.Max(0, frac);
                    double y = (layout.IndicatorRect.Bottom - layout.IndicatorRect.Top) * frac + layout.IndicatorRect.Top;

                    float ltScale = layout.IndicatorRect.Width / 3;
                    Triangle.FillTriangle(g, Cache.GetBrush(color), new Point((int)layout.IndicatorRect.Left, (int)y), ltScale, 90);
                    Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1), 1, DashStyle.Solid), new Point((int)layout.IndicatorRect.Left, (int)y), ltScale, 90);
                    Triangle.FillTriangle(g, Cache.GetBrush(color), new Point((int)layout.IndicatorRect.Right, (int)y), ltScale, 270);
                    Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1), 1, DashStyle.Solid), new Point((int)layout.IndicatorRect.Right, (int)y), ltScale, 270);
                }
            }
        }
        private void RenderSetPointIndicator(Graphics g)
        {
            RenderTriangleIndicator(g, SetPointIndicatorValue, Color.Yellow);
        }

        /// <summary>
        /// The background is refreshed only when dirty. The value fill is redrawn into
        /// ForegroundGraphics on every paint before PaintForeground copies it out. Min/max and
        /// set-point markers are then drawn straight onto e.Graphics, so they sit on top and are
        /// not cached. None of the foreground work happens until ForegroundGraphics exists.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (BackgroundDirty)
                RenderBackground();

            base.OnPaint(e);

            if (ForegroundGraphics != null) {
                ClearForeground();
                RenderIndicator(ForegroundGraphics);

                PaintForeground(e.Graphics);

                if (PinMinMax) {
                    var alpha = 255;
                    // Min/max markers are dimmed to alpha 100 while channel logging is off.
                    if (!Channels.ChannelManager.Logging) {
                        alpha = 100;
                    }
                    if (MinValueSeen.IsSet) {
                        RenderTriangleIndicator(e.Graphics, MinValueSeen, Color.FromArgb(alpha, Color.LawnGreen));
                    }
                    if (MaxValueSeen.IsSet) {
                        RenderTriangleIndicator(e.Graphics, MaxValueSeen, Color.FromArgb(alpha, Color.Red));
                    }
                }

                if (SetPointIndicatorEnabled) {
                    RenderSetPointIndicator(e.Graphics);
                }
            }
        }

        public override object Clone()
        {
            // New gauge on the same panel; Assign copies this gauge's settings onto it.
            var o = new CLLinearGauge(Panel);
            Assign(o);
            return o;
        }

        public override GaugeAddType GaugeType
        {
            // Reports LinearHorizontal whichever way the gauge is currently oriented.
            get { return GaugeAddType.LinearHorizontal; }
        }
    }
}
