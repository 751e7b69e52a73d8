/*
 * Draws a digital readout gauge: a box of fixed aspect ratio centred in the control, with the
 * range name and unit in a header, a large numeric value coloured by the range, and optionally the
 * lowest and highest values seen while logging. Drawing uses two cached layers. The background is
 * rebuilt when the range changes or is marked dirty. The foreground is rebuilt only when
 * foregroundDirty is set. The Value setter throttles updates, tracks min/max and invalidates, and
 * OnPaint then redraws whichever layer is stale before compositing the foreground. Layout is
 * recomputed from the current size on every draw and hit test.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class CLDigitalGauge : _CLLinearRangedGauge
    {

        /// <summary>
        /// Rectangles in control-local coordinates, produced by CalcLayout; AR carries the fixed
        /// aspect ratio used to size GaugeRect.
        /// </summary>
        private struct DigitalGaugeLayout
        {
            public float AR;

            public RectangleF GaugeRect;
            public RectangleF ContentRect;
            public RectangleF TextRect;
            public RectangleF HeaderRect;
            public RectangleF FooterRect;
        }
        public CLDigitalGauge(CLGaugePanel panel) : base(panel)
        {
            // Off by default, so no footer space is reserved and min/max values are neither
            // tracked nor drawn.
            PinMinMax = false;
        }

        /// <summary>
        /// Fits a box of width/height ratio AR inside the control, then shrinks it by 10% and
        /// centres it. For example, a 440x100 control first tries 440 wide by about 199.8 high,
        /// which is too tall, so it uses about 220.2x100 and then 198.2x90.
        /// </summary>
        private DigitalGaugeLayout CalcLayout()
        {
            float w = Width;
            float h = Height;
            float ar = AR;
            SizeF size = new SizeF(w, w / ar);
            if (size.Height > h)
            {
                size = new SizeF(h * ar, h);
            }

            size = new SizeF(size.Width * 0.9f, size.Height * 0.9f);

            float headerHeightRatio = 0.25f;

            RectangleF gaugeRect = new RectangleF(Width / 2f - size.Width / 2f, Height / 2f - size.Height / 2f, size.Width, size.Height);

            float topBottomBorderRatio = 0.1f;
            // The content area is inset 5% on each side horizontally and 10% at top and bottom,
            // leaving 90% of the width and 80% of the height.
            RectangleF contentRect = new RectangleF(
                gaugeRect.Left + gaugeRect.Width * 0.05f,
                gaugeRect.Top + gaugeRect.Height * topBottomBorderRatio,
                gaugeRect.Width * 0.9f,
                gaugeRect.Height * (1 - topBottomBorderRatio * 2f));

            // footerRatio sets how much of the content height the readout gives up. With PinMinMax
            // the text uses the middle half, leaving a top quarter for the header and a bottom
            // quarter for the footer. Without it the text runs from the header to the bottom,
            // taking 75%.
            float footerRatio = 2f;

            if (!PinMinMax)
            {
                footerRatio = 1f;
            }

            float leftRightRatio = 0.05f;

            RectangleF textRect = new RectangleF(
                contentRect.Left + contentRect.Width * leftRightRatio,
                contentRect.Top + contentRect.Height * headerHeightRatio,
                contentRect.Width * (1 - leftRightRatio * 2f),
                contentRect.Height - contentRect.Height * (headerHeightRatio * footerRatio));

            // The header is trimmed more on the right than on the left, giving 85% of the content
            // width.
            RectangleF headerRect = new RectangleF(
                contentRect.Left + contentRect.Width * leftRightRatio,
                contentRect.Top,
                contentRect.Width * (1 - leftRightRatio * 3f),
                contentRect.Height * headerHeightRatio);

            // The footer is the bottom quarter of the content area, inset 10% on each side, and
            // shares its space with TextRect only when PinMinMax is on.
            RectangleF footerRect = new RectangleF(
                contentRect.Left + contentRect.Width * 0.1f,
                contentRect.Bottom - contentRect.Height * headerHeightRatio,
                contentRect.Width * 0.8f,
                contentRect.Height * headerHeightRatio);

            return new DigitalGaugeLayout()
            {
                AR = ar,
                GaugeRect = gaugeRect,
                ContentRect = contentRect,
                TextRect = textRect,
                HeaderRect = headerRect,
                FooterRect = footerRect,
            };

        }

        /// <summary>
        /// A selected gauge defers to the base hit test. Otherwise only the content area counts as
        /// a hit. The layout is local, so it is shifted by Location to compare against a point
        /// given in the parent's coordinates.
        /// </summary>
        public override GaugeHitType HitTest(PointF point)
        {
            GaugeHitType hitType = GaugeHitType.NoHit;
            if (this == Panel.SelectedGauge)
            {
                hitType = base.HitTest(point);
            }
            else
            {
                DigitalGaugeLayout layout = CalcLayout();
                RectangleF adjustedContentRect = new RectangleF(layout.ContentRect.Left + Location.X, layout.ContentRect.Top + Location.Y,
                    layout.ContentRect.Width, layout.ContentRect.Height);
                if (adjustedContentRect.Contains(point))
                {
                    hitType = GaugeHitType.Gauge;
                }
            }
            return hitType;
        }

        private void DrawBackground(Graphics g)
        {
            DigitalGaugeLayout layout = CalcLayout();

            //  Add a drop shadow
            RectangleF drawRect = layout.GaugeRect;
            drawRect.Inflate(-5, -5);
            // Shadow offset and spread scale with gauge width, at 2.5% and 0.5%, so the shadow
            // looks the same at any size.
            Shadow.DrawBoxShadow(g, drawRect, Cache.GetBrush(Color.FromArgb(128, Color.Black)), 0, (int)Math.Round(layout.GaugeRect.Width * 0.025f), (int)Math.Round(layout.GaugeRect.Width * 0.005f), 10);

            //  Background gauge body
            drawRect = layout.GaugeRect;
            drawRect.Inflate(-5, -5);

            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            DrawRubberBackgroundSquare(g, drawRect);

            //  Text background
            Shadow.DrawBoxShadow(g, layout.ContentRect, Brushes.Black, 0, 5, 5);
            g.FillRectangle(Cache.GetBrush(Color.FromArgb(unchecked((int)0xFF010101))), layout.ContentRect);

            // With a horizontal gradient, red only at the left and right edges and black between
            // 20% and 80%, only the slanted sides of the polygon glow red.
            LinearGradientBrush gb = new LinearGradientBrush(layout.ContentRect, Color.Black, Color.Red, 0f);
            ColorBlend blend = new ColorBlend(3)
            {
                Colors = new[]{
                    Color.Red,
                    Color.Black,
                    Color.Black,
                    Color.Red,
                },
                Positions = new[]{
                    0,
                    0.2f,
                    0.8f,
                    1,
                }
            };

            gb.InterpolationColors = blend;

            Pen gp = new Pen(gb, layout.ContentRect.Width * 0.01f);
            g.DrawPolygon(gp, new PointF[]{
                new PointF(layout.ContentRect.Left + layout.ContentRect.Width * 0.01f, layout.ContentRect.Top),
                new PointF(layout.ContentRect.Left + layout.ContentRect.Width * 0.1f, layout.ContentRect.Bottom),
                new PointF(layout.ContentRect.Right + layout.ContentRect.Width * 0.01f, layout.ContentRect.Bottom),
                new PointF(layout.ContentRect.Left + layout.ContentRect.Width * 0.9f, layout.ContentRect.Top),
            });

            // With no range the header label is empty, but the body and unit are still drawn.
            string labelText = Range != null ? Range.Name : "";
            RectangleF headerRect = new RectangleF(layout.HeaderRect.X, layout.HeaderRect.Y + (0), layout.HeaderRect.Width * 0.75F, layout.HeaderRect.Height);
            // The unit rectangle starts at the header's midpoint and is right-aligned below, so
            // the label on the left and the unit on the right can partly overlap without wrapping.
            RectangleF unitRect = new RectangleF((layout.HeaderRect.Left + layout.HeaderRect.Right) / 2, layout.HeaderRect.Y + (0), layout.HeaderRect.Width / 2, layout.HeaderRect.Height);

            Unit unit = GetSelectedUnit();
            string footerText = "";
            if(unit != null)
            {
                footerText = "(" + unit.Abbreviation + ")";
            }
            StringFormat readoutsFormat = new StringFormat(StringFormat.GenericDefault);
            readoutsFormat.FormatFlags = readoutsFormat.FormatFlags | StringFormatFlags.NoWrap;
            readoutsFormat.LineAlignment = StringAlignment.Center;
            // Each text gets its own font, scaled to fit its own rectangle, so a long range name
            // does not shrink the unit text.
            Font headerFont = AutoscaleFont(Panel.Font, headerRect, labelText, g, 0.5F, 50, readoutsFormat);
            Font unitFont = AutoscaleFont(Panel.Font, unitRect, footerText, g, 0.5F, 50, readoutsFormat);
            g.DrawString(labelText, headerFont,
                Brushes.White, Rectangle.Round(headerRect), readoutsFormat);

            // The format is changed only after the label is drawn, so the label stays left-aligned
            // and the unit is right-aligned.
            readoutsFormat.Alignment = StringAlignment.Far;
            g.DrawString(footerText, unitFont,
                Brushes.White, Rectangle.Round(unitRect), readoutsFormat);
        }

        /// <summary>
        /// NaN shows as dashes. A Precision of -1 uses the default number formatting. Any other
        /// Precision gives fixed decimals, so with 2, 3.14159 becomes "3.14". Range must be
        /// non-null here, which DrawForeground ensures.
        /// </summary>
        private string CalcText(double value)
        {
            string text = "------";
            if (!double.IsNaN(value))
            {
                if (Range.Precision == -1)
                {
                    text = value.ToString();
                }
                else
                {
                    text = value.ToString("F" + Range.Precision.ToString());
                }
            }

            return text;
        }
        /// <summary>
        /// Draws nothing without a range, leaving the foreground layer empty after it has been
        /// cleared.
        /// </summary>
        private void DrawForeground(Graphics g)
        {
            if (Range != null)
            {
                DigitalGaugeLayout layout = CalcLayout();

                string text = CalcText(Value.AsSelectedUnit);

                if (PinMinMax)
                {
                    // Min/max text is fully opaque while logging and translucent otherwise,
                    // showing whether the values are still being updated.
                    int alpha = ChannelManager.Logging ? 255 : 175;
                    Font minMaxFont = null;

                    if (MinValueSeen.IsSet)
                    {
                        string minMaxText = CalcText(MinValueSeen.AsSelectedUnit);
                        // The font is sized from the min text and reused for the max, so both
                        // share one size. The max text gets its own font only when no min has been
                        // set.
                        minMaxFont = AutoscaleFont(Panel.Font, layout.FooterRect, minMaxText, g, 0.5f, 100);
                        // Both values share the footer rectangle: the min is left-aligned in green
                        // and the max right-aligned in red.
                        _format.Alignment = StringAlignment.Near;
                        _format.LineAlignment = StringAlignment.Center;
                        g.DrawString(minMaxText, minMaxFont,
                            Cache.GetBrush(Color.FromArgb(alpha, Color.LawnGreen)), Rectangle.Round(layout.FooterRect), _format
                           );
                    }

                    if (MaxValueSeen.IsSet)
                    {
                        string minMaxText = CalcText(MaxValueSeen.AsSelectedUnit);
                        if (minMaxFont == null)
                        {
                            minMaxFont = CLGauge.AutoscaleFont(Panel.Font, layout.FooterRect, minMaxText, g, 0.5f, 100);
                        }
                        _format.Alignment = StringAlignment.Far;
                        _format.LineAlignment = StringAlignment.Center;
                        g.DrawString(minMaxText, minMaxFont,
                            Cache.GetBrush(Color.FromArgb(alpha, Color.Red)), Rectangle.Round(layout.FooterRect), _format
                           );
                    }
                }

                // Starts from a 1-point bold monospace font and scales it up to fit TextRect, so
                // the readout fills the space whatever its length.
                Font anFont = CLGauge.AutoscaleFont(Cache.GetFont(FontFamily.GenericMonospace, 1, FontStyle.Bold), layout.TextRect, text, g, 0.5f, 500);
                Color foreColor = Color.White;
                if (Range != null)
                {
                    // The value's colour comes from the range through CalcRangedColor.
                    foreColor = CalcRangedColor(Range, Value);
                }

                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                _format.Alignment = StringAlignment.Center;
                _format.LineAlignment = StringAlignment.Center;
                g.DrawString(text, anFont,
                    Cache.GetBrush(foreColor), Rectangle.Round(layout.TextRect), _format
                   );

            }

        }

        private DimensionedQuantity _Value;
        /// <summary>
        /// Sets are ignored entirely while Range is null. A new value is stored only after
        /// Panel.DigitalGaugeUpdateDelay has passed since the last accepted change, and only if it
        /// differs; repeated equal values do not restart the delay. Min/max tracking runs on every
        /// set, unthrottled, but only with PinMinMax while logging. Invalidate is always called,
        /// and OnPaint redraws the foreground only if it is dirty.
        /// </summary>
        public override DimensionedQuantity Value
        {
            set
            {
                if (Range != null)
                {
                    if (HighAccuracyTimer.Now - lastUpdateTime >= Panel.DigitalGaugeUpdateDelay)
                    {
                        if (value != _Value)
                        {
                            lastUpdateTime = HighAccuracyTimer.Now;
                            _Value = value;
                            foregroundDirty = true;
                        }
                    }

                    if (PinMinMax && ChannelManager.Logging)
                    {
                        if (!MinValueSeen.IsSet || value < MinValueSeen)
                        {
                            MinValueSeen = value;
                            foregroundDirty = true;
                        }

                        if (!MaxValueSeen.IsSet || value > MaxValueSeen)
                        {
                            MaxValueSeen = value;
                            foregroundDirty = true;
                        }
                    }

                    Invalidate();
                }
            }
            get
            {
                return _Value;
            }
        }
        /// <summary>
        /// Fixed width-to-height ratio of the gauge box, used by CalcLayout.
        /// </summary>
        private readonly float AR = 2.202381f;

        public override DisplayRange Range
        {
            get => base.Range;
            // The background is re-rendered at once because the header label and unit text depend
            // on the range.
            set
            {
                base.Range = value;
                RenderBackground();
                Invalidate();
            }
        }

        public override GaugeAddType GaugeType => GaugeAddType.Digital;

        /// <summary>
        /// Does nothing until a background surface exists. Otherwise it marks the foreground dirty
        /// so the readout is redrawn as well.
        /// </summary>
        protected override void RenderBackground()
        {
            if (BackgroundGraphics != null)
            {
                ClearBackground();
                DrawBackground(BackgroundGraphics);
                BackgroundDirty = false;
                foregroundDirty = true;
            }
        }

        /// <summary>
        /// Set by value changes and background rebuilds; OnPaint clears it after redrawing the
        /// foreground layer.
        /// </summary>
        bool foregroundDirty = false;
        /// <summary>
        /// This format is shared by every foreground DrawString, so alignment is set again before
        /// each call.
        /// </summary>
        readonly StringFormat _format = new StringFormat();
        /// <summary>
        /// The background is rebuilt first, then the base paint runs. The foreground layer is
        /// regenerated only when dirty, and is then drawn with SourceOver so it blends over what is
        /// already painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (BackgroundDirty)
            {
                RenderBackground();
            }

            base.OnPaint(e);

            if (ForegroundGraphics != null && foregroundDirty)
            {
                ClearForeground();
                DrawForeground(ForegroundGraphics);
                foregroundDirty = false;
            }

            if (ForegroundGraphics != null)
            {
                e.Graphics.CompositingMode = CompositingMode.SourceOver;
                PaintForeground(e.Graphics);
            }
        }

        /// <summary>
        /// Starting at MinValue lets the first value set pass the update-delay check at once.
        /// </summary>
        private DateTime lastUpdateTime = DateTime.MinValue;

        public override object Clone()
        {
            // The clone is created on the same panel, and Assign is then called with it.
            var clone = new CLDigitalGauge(Panel);
            Assign(clone);
            return clone;
        }
    }
}
