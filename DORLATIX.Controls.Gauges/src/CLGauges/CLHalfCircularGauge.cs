/*
 * Draws a gauge whose scale sweeps an arc of Degrees (180 by default) across the upper part of a
 * bezel image, with tick labels, sub-ticks, an optional warning band from a reference value up to
 * the maximum, a needle, and min/max and set-point markers. Slow work is done once by
 * RenderBackground into BackgroundGraphics, and repeated when BackgroundDirty is set, for example
 * by the Range setter. OnPaint then draws the live needle and markers over that cached layer. All
 * geometry comes from GetGaugeRectangle and a center pushed down by 26% of that rectangle's
 * height. Two ring editors change the range's tick count and precision through the Range setter,
 * and clicks inside the circle are turned into a range value and passed to OnRangeClicked.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Utils;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    using Graphics = System.Drawing.Graphics;

    /// <summary>
    /// Renders a half-circular gauge
    /// </summary>
    public class CLHalfCircularGauge : CLBaseCircularGauge
    {
        /// <summary>
        /// Background color for circle gauge (outside wall)
        /// </summary>
        public Color RingColor { get; set; }

        /// <summary>
        /// How many degrees the fill ring should encompass
        /// </summary>
        [System.ComponentModel.DefaultValue(180)]
        public float Degrees { get; set; } = 180;

        /// <summary>
        /// DisplayRange of values covered by the guage (minimum, maximum, human readable name)
        /// </summary>
        private DisplayRange _Range;

        /// <summary>
        /// Returns the bezel image drawn behind the gauge
        /// </summary>
        /// <returns></returns>
        private static Bitmap GetBackgroundBitmap()
        {
            // Both callers wrap the returned bitmap in a using block and dispose of it once they
            // have read or drawn it.
            return Controls.Gauges.Properties.Resources.brirolio_semicircle_gauge_bezel_e;
        }

        /// <summary>
        /// Returns the width/height ratio of the background image
        /// </summary>
        private static float _BackgroundAspectRatio = float.NaN;
        /// <summary>
        /// Computed once per process and shared by all instances, using NaN as the "not yet
        /// measured" marker. For example, a 400x200 bezel image gives 2.0.
        /// </summary>
        private static float BackgroundAspectRatio
        {
            get
            {
                if (float.IsNaN(_BackgroundAspectRatio))
                {
                    // The bitmap is only needed for its size, so it is disposed as soon as the
                    // ratio has been taken.
                    using (var backgroundImage = GetBackgroundBitmap())
                    {
                        _BackgroundAspectRatio = (float)backgroundImage.Width / (float)backgroundImage.Height;
                    }
                }
                return _BackgroundAspectRatio;
            }
        }

        /// <summary>
        /// The polygon points that define the needle
        /// </summary>
        private readonly PointF[] _needlePolygonPoints = new PointF[3];

        /// <summary>
        /// Both editors are null until the constructor has created them, so the Range setter must
        /// check for null before syncing them.
        /// </summary>
        private GaugeRingEditor ticksRingEditor;
        private GaugeRingEditor precisionRingEditor;

        /// <summary>
        /// Creates a radial gauge
        /// </summary>
        public CLHalfCircularGauge(CLGaugePanel panel) : base(panel)
        {
            // The tick font is built at 7 points and later scaled by GaugeScale in
            // RenderBackground.
            TicFont = new Font(panel.GetEmebeddedFont(), 7f);

            RingColor    = Color.DarkGray;
            // This assignment runs the Range setter before either editor exists, so the editor
            // sync is skipped there. The editors instead take their starting values from Range
            // after they are built.
            Range        = new DisplayRange("Engine Speed", new DimensionedQuantity(0, Unit.RPM.rpm), new DimensionedQuantity(12000, Unit.RPM.rpm), 3, (ChannelID)null)
            {
                Ticks = 11
            };
            Value        = new DimensionedQuantity(0, Unit.RPM.rpm);

            // Ticks value editor
            ticksRingEditor            = new GaugeRingEditor(this, "Ticks");
            // The tick count steps by one and is limited to between 2 and 31 marks.
            ticksRingEditor.Increment  = 1;
            ticksRingEditor.MinValue   = 2;
            ticksRingEditor.MaxValue   = 31;
            ticksRingEditor.RadiusOffset = 10;
            // Seeds the editor from the range just assigned, so both start out consistent.
            ticksRingEditor.Value      = Range.Ticks;
            ticksRingEditor.ValueChanged += TicksRingEditor_ValueChanged;
            RingEditors.Add(ticksRingEditor);

            // Precision value radius editor
            precisionRingEditor = new GaugeRingEditor(this, "Precision");
            precisionRingEditor.Increment = 1;
            // Precision steps by one, from -1 to 15.
            precisionRingEditor.MinValue  = -1;
            precisionRingEditor.MaxValue  = 15;
            // so that it doesn't conflict with the ticks one
            precisionRingEditor.RadiusOffset = (int)ticksRingEditor.RadiusOffset + 30;
            // Starts from the range's current precision. The radius offset above places this ring
            // 30 pixels beyond the ticks ring.
            precisionRingEditor.Value        = Range.Precision;
            precisionRingEditor.ValueChanged += PrecisionRingEditor_ValueChanged;
            RingEditors.Add(precisionRingEditor);
        }

        /// <summary>
        /// Called when the precision radius is changed
        /// </summary>
        private void PrecisionRingEditor_ValueChanged(object sender, EventArgs e)
        {
            // The range is read, changed and written back, so that the Range setter runs. That
            // marks the background dirty, redraws it and invalidates the control. The panel is
            // then flagged as having an edited template.
            var range = Range;
            range.Precision = (int)(sender as GaugeRingEditor).Value;
            Range = range;
            Panel.TemplateEdited = true;
        }

        /// <summary>
        /// Called when the ticks count radius is changed
        /// </summary>
        private void TicksRingEditor_ValueChanged(object sender, EventArgs e)
        {
            // Same read-modify-write as the precision handler, so the new tick count reaches
            // CalcTicMarks on the next RenderBackground.
            var range = Range;
            range.Ticks = (int)(sender as GaugeRingEditor).Value;
            Range       = range;
            Panel.TemplateEdited = true;
        }

        /// <summary>
        /// Decribes the spacing of the tic marks and labels
        /// </summary>
        private DimensionedQuantity[] TicMarks { get; set; }
        /// <summary>
        /// Decribes the spacing of the sub-tick marks (no labels)
        /// </summary>
        public DimensionedQuantity[] SubTics { get; private set; }
        /// <summary>
        /// Puts four evenly spaced sub-ticks between each pair of neighbouring primary ticks,
        /// giving (n-1)*4 entries in order. Example: primaries 0 and 1200 rpm give a span of 1200
        /// and a step of 1200/5 = 240, so the sub-ticks are 240, 480, 720 and 960. A single primary
        /// tick yields an empty array.
        /// </summary>
        private DimensionedQuantity[] CalcSubTics(DimensionedQuantity[] primaryTics)
        {
            int count                   = 4;
            DimensionedQuantity[] result = new DimensionedQuantity[(primaryTics.Length - 1) * count];
            for (int i = 1; i < primaryTics.Length; i++)
            {
                var p1      = primaryTics[i];
                var p2      = primaryTics[i - 1];
                var span    = p1 - p2;
                // Dividing by five, not four, leaves a gap on both sides, so no sub-tick lands on
                // a primary tick.
                var divSpan = span / new DimensionedQuantity(count + 1, span.StorageUnit);
                for (int j = 0; j < count; j++)
                {
                    result[(i - 1) * count + j] = primaryTics[i - 1] + divSpan * new DimensionedQuantity(j + 1, divSpan.StorageUnit);
                }
            }

            return result;
        }

        /// <summary>
        /// Any assignment, even of the same object, marks the background dirty, syncs both ring
        /// editors when they exist and redraws at once.
        /// </summary>
        public override DisplayRange Range
        {
            get
            {
                return _Range;
            }
            set
            {
                // Set before RenderBackground, which clears the flag only when BackgroundGraphics
                // exists. Otherwise OnPaint rebuilds the background later.
                BackgroundDirty = true;
                _Range = value;
                if (value != null && ticksRingEditor != null && precisionRingEditor != null)
                {
                    ticksRingEditor.Value       = value.Ticks;
                    precisionRingEditor.Value   = value.Precision;
                }
                RenderBackground();
                Invalidate();
            }
        }

        /// <summary>
        /// Calculate the half circle rectangle
        /// </summary>
        private RectangleF GetGaugeRectangle()
        {
            // calc width/height to maintain image aspect ratio
            var ar           = BackgroundAspectRatio;
            // Fits the bezel's aspect ratio inside the control, then shrinks to 85% and centers
            // it. Example: a 400x300 control with ratio 2 gives 400x200, which fits the height.
            // Scaled, that is 340x170, placed at (30, 65).
            var gaugeSize    = new SizeF(Width, Width / ar);
            if (gaugeSize.Height > Height)
            {
                // The control is too short for full width, so the size is limited by height
                // instead.
                gaugeSize = new SizeF(Height * ar, Height);
            }
            gaugeSize        = new SizeF(gaugeSize.Width * 0.85f, gaugeSize.Height * 0.85f);
            var r            = new RectangleF((float)Width / 2 - gaugeSize.Width / 2, (float)Height / 2 - gaugeSize.Height / 2, gaugeSize.Width, gaugeSize.Height);
            return r;
        }

        /// <summary>
        /// Draws the needle as a triangle: its tip lies at 90% of the radius along the value's
        /// angle, and its base sits behind the center, two GaugeScale units to each side. The
        /// radius, width/2.35, and the center pushed down by 26% match the ones RenderBackground
        /// uses, so the needle lines up with the tick marks.
        /// </summary>
        private void RenderNeedle(Graphics g, DimensionedQuantity value, Color color)
        {
            if (Range != null && value.IsSet)
            {
                // A NaN value falls back to Range.Min. If that is also NaN, it falls back to zero.
                if (Double.IsNaN(value.AsSelectedUnit)) value = Range.Min;
                if (Double.IsNaN(value.AsSelectedUnit)) value = new DimensionedQuantity(0, (Unit)null);

                float widthScale  = GaugeScale;

                var span        = Range.Max - Range.Min;
                // The value's fraction of the range times Degrees, then shifted by 90 + (360 -
                // Degrees)/2. With Degrees at 180 the shift is 180, so Min maps to 180 and Max to
                // 360. With 270 the shift is 135, so Min maps to 135 and Max to 405.
                float degrees   = (float)((value - Range.Min) / span).Value * Degrees;
                                          // orient 180 degrees
                degrees        += 90;
                                          // offset so that the gauge takes up the upper half only
                degrees        += (360 - Degrees) / 2;

                var halfCircle  = GetGaugeRectangle();
                var radius      = (float)halfCircle.Width / 2.35f;
                // locate the midpoint of the half-circle (offset downward to account for gauge aspect ratio)
                var center      = new PointF((halfCircle.Left + halfCircle.Right) / 2, (halfCircle.Top + halfCircle.Bottom) / 2 + halfCircle.Height * 0.26f);
                var arrowPoint  = Line.Degrees.FindPointAtAngle(center, degrees, radius * 0.9f);

                // cap knob radius
                float capRadius = radius * 0.1f;
                // cap center
                var capPoint    = Line.Degrees.FindPointAtAngle(center, degrees, -capRadius);
                // Half the width of the needle's base: two GaugeScale units, so the needle
                // thickens as the gauge grows.
                var perpOffset  = (float)widthScale * 2;

                _needlePolygonPoints[0] = arrowPoint;
                _needlePolygonPoints[1] = Line.Degrees.FindPointAtAngle(capPoint, degrees - 90, perpOffset);
                _needlePolygonPoints[2] = Line.Degrees.FindPointAtAngle(capPoint, degrees + 90, perpOffset);

                // draw the needle as a triangle
                g.DrawPolygon(Cache.GetPen(color, 1.1f * widthScale), _needlePolygonPoints);
                g.FillPolygon(Cache.GetBrush(color), _needlePolygonPoints);

                // The shadow and highlight layers are skipped in best-performance mode, leaving
                // only the flat needle.
                if (!Panel.BestPerformanceMode)
                {
                    // draw the same triangle again as a shadow overlay
                    _needlePolygonPoints[0] = arrowPoint;
                    _needlePolygonPoints[1] = Line.Degrees.FindPointAtAngle(capPoint, degrees - 90, perpOffset);
                    _needlePolygonPoints[2] = Line.Degrees.FindPointAtAngle(capPoint, degrees + 90, perpOffset);

                    // render dark, bold border
                    g.FillPolygon(Cache.GetBrush(Color.FromArgb(128, Color.Black)), _needlePolygonPoints);

                    // render highlight edge facing the light source
                    _needlePolygonPoints[2] = Line.Degrees.FindPointAtAngle(capPoint, degrees, perpOffset);
                    _needlePolygonPoints[0] = arrowPoint;

                    // The angle is reduced modulo 360 so the cosine below depends only on its
                    // direction.
                    float hackShit = degrees;
                    hackShit %= 360f;
                    if (hackShit < 0) hackShit = 360 - hackShit;
                    // The cosine has a period of 180 degrees and is clamped to zero or below, so
                    // the factor mul lies between 0 and 1. Example: 270 degrees gives cos(3π) = -1
                    // and mul 0, which collapses the highlight. 225 degrees gives cos(2.5π) = 0
                    // and mul 1, the full highlight.
                    float cosApprox = (float)Math.Cos(hackShit * Math.PI / (360f / 4f));
                    if (cosApprox > 0) cosApprox = 0;

                    // The negated distance between a base corner and the point on the needle's
                    // axis at the cap. This sets the length of the highlight's third side.
                    var trueWidth = -Line.FindDistance(Line.Degrees.FindPointAtAngle(capPoint, degrees + 90, perpOffset), _needlePolygonPoints[2]);
                    float mul = 1f + cosApprox;
                    // The highlight's third point leans 45 degrees back or forward depending on
                    // whether the needle is below 270, so the highlight stays on the same side of
                    // the needle as it turns.
                    _needlePolygonPoints[1] = Line.Degrees.FindPointAtAngle(_needlePolygonPoints[2], degrees + (degrees < 270 ? -45 : +45), trueWidth * mul);

                    g.FillPolygon(Cache.GetBrush(Color.FromArgb(75, Color.White)), _needlePolygonPoints);
                }
            }
        }

        /// <summary>
        /// Used by OnPaint. Draws nothing until both a range and a value are set.
        /// </summary>
        private void RenderNeedle(Graphics g)
        {
            if (Range != null && Value.IsSet)
            {
                RenderNeedle(g, Value, NeedleColor);
            }
        }

        /// <summary>
        /// Method for finding the scale of gauge to be used for line-widths and size of
        /// elements drawn
        /// 
        /// The gauge needs to be normalized since the height/width of the ellipse isn't known at
        /// run-time.
        /// 
        /// It is based off the dimensions of the middle gauge
        /// </summary>
        private float GaugeScale
        {
            get
            {
                // Half the gauge rectangle's width divided by 100, so a 340-pixel-wide gauge gives
                // 1.7. This factor scales pen widths, fonts, the needle and the markers.
                return ((float)GetGaugeRectangle().Width) / (float)2 / 100;
            }
        }

        public override GaugeAddType GaugeType
        {
            get
            {
                return GaugeAddType.HalfCircular;
            }
        }

        protected override RectangleF CalculateEditorRect()
        {
            var r                = GetGaugeRectangle();
            // The editor area extends 10 pixels beyond the gauge rectangle on every side.
            r.Inflate(10, 10);
            return r;
        }

        public override AutoDivisionsInfo DivisionInfo
        {
            get
            {
                return new AutoDivisionsInfo(0, 5, 4, 15);
            }
        }

        /// <summary>
        /// Rebuilds the cached background in layers: a blurred shadow strip, the bezel image, the
        /// channel name box, an optional precision warning, the warning band, labelled ticks, then
        /// sub-ticks. Without BackgroundGraphics it draws nothing and leaves BackgroundDirty set.
        /// </summary>
        protected override void RenderBackground()
        {
            #region Background calculations

            if (BackgroundGraphics != null)
            {
                // cache calcuation as it is slow!
                bool misaligned = AreTickMarksMisaligned();

                // Tick marks must be computed first, because sub-ticks are derived from them.
                TicMarks                    = CalcTicMarks();
                SubTics                     = CalcSubTics(TicMarks);

                BackgroundGraphics.Clear(Color.Transparent);
                // The flag is cleared before drawing, so a Range change made while this runs marks
                // the background dirty again.
                BackgroundDirty             = false;

                var circle                  = GetGaugeRectangle();
                // The same radius as the needle, so labels and ticks line up with it.
                var radius                  = (float)circle.Width / 2.35f;
                var scl                     = GaugeScale;
                // auto-scale font if scale is too small
                float sizeTemp              = scl * TicFont.Size;
                FontFamily fontFamilyTemp   = TicFont.FontFamily;
                // Fonts that would come out below 11 points switch to the generic sans-serif
                // family. Example: scale 1.7 times 7 gives 11.9 and keeps the tick font, while
                // scale 1.5 gives 10.5 and switches.
                if (sizeTemp < 11f)
                {
                    fontFamilyTemp          = FontFamily.GenericSansSerif;
                }
                using (Font scaledFont      = new Font(fontFamilyTemp, scl * TicFont.Size, TicFont.Style))
                {
                    // locate the midpoint of the circle (offset downward to account for gauge aspect ratio)
                    var center              = new PointF((circle.Left + circle.Right) / 2, (circle.Top + circle.Bottom) / 2 + circle.Height * 0.26f);
                    var circlePen           = Cache.GetPen(Color.White, 2 * scl, DashStyle.Solid);

                    // render tic marks
                    float ticRadius = (float)(radius * 0.75f);

                    SizeF  displayRegionSize        = new SizeF(circle.Width * 1.14f, circle.Height * 1.14f);
                    RectangleF displayRegionImageP  = circle;
                    // The shadow strip starts a quarter radius below the rectangle's vertical
                    // middle and is a quarter of its height tall.
                    displayRegionImageP.Y           = (circle.Top + circle.Bottom) / 2 + radius * 0.25f;
                    displayRegionImageP.Height      = circle.Height * 0.25f;

                    // The scratch bitmap is twice the strip's width and three times its height, so
                    // the blur has room to spread past the shape's edges.
                    using(Bitmap displayRegionImage = new Bitmap((int)displayRegionImageP.Width * 2, (int)displayRegionImageP.Height * 3))
                    {
                        using (Graphics displayRegionImageGraphics = Graphics.FromImage(displayRegionImage))
                        {
                            // SourceCopy writes the black fills directly over the transparent
                            // bitmap instead of blending them.
                            displayRegionImageGraphics.CompositingMode = CompositingMode.SourceCopy;

                            // draw blurred out display area
                            displayRegionImageGraphics.FillRectangle(Brushes.Black,
                                displayRegionImage.Width / 2 - displayRegionImageP.Width / 2,
                                displayRegionImage.Height / 2 - displayRegionImageP.Height / 2,
                                displayRegionImageP.Width,
                                displayRegionImageP.Height);

                            // A circle whose radius is 15% of the strip width is filled at the
                            // bitmap's center on top of the rectangle.
                            var displayRegionEllipseWidth = displayRegionImageP.Width * 0.15f;
                            displayRegionImageGraphics.FillEllipse(Brushes.Black,
                                new RectangleF((displayRegionImage.Width / 2) - displayRegionEllipseWidth,
                                displayRegionImage.Height / 2 - displayRegionEllipseWidth,
                                displayRegionEllipseWidth * 2,
                                displayRegionEllipseWidth * 2));

                            try
                            {
                                // The blur radius is 15% of the strip height, and the result is
                                // drawn centered on the strip's center. Any exception from
                                // blurring or drawing is caught, and the background then carries
                                // on without the shadow.
                                GaussianBlur.Blur(displayRegionImage, (int)(displayRegionImageP.Height * 0.15f));
                                BackgroundGraphics.DrawImageUnscaled(displayRegionImage,
                                    (int)Math.Round(((displayRegionImageP.Left + displayRegionImageP.Right) / 2) - (displayRegionImage.Width / 2)),
                                    (int)Math.Round(((displayRegionImageP.Top + displayRegionImageP.Bottom) / 2) - (displayRegionImage.Height / 2)));
                            }
                            catch
                            {
                            }
                        }
                    }

                    using (var bitmap = GetBackgroundBitmap())
                    {
                        // The bezel is drawn after the shadow so it covers it, and is stretched
                        // into the gauge rectangle.
                        BackgroundGraphics.DrawImage(bitmap, circle, new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
                    }

                    // draw display region around readout wide enough to hold {channelname} ({unit})
                    SizeF displayRegionSize2   = new SizeF(circle.Width * 0.35f, radius * 0.2f);
                    // The name box is 35% of the rectangle wide and a fifth of the radius tall.
                    // Its top edge lies half a radius above the center.
                    RectangleF displayRegion   = new RectangleF(center.X - displayRegionSize2.Width / 2, center.Y - radius * 0.5f, displayRegionSize2.Width, displayRegionSize2.Height);

                    Font displayRegionFont      = Cache.GetFont(System.Drawing.FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
                    // An empty name is used when there is no range. When a unit abbreviation
                    // exists, it goes on a second line in parentheses.
                    string dispName             = Range?.Name ?? "";
                    if (Range != null && Range.Min.StorageUnit != null)
                    {
                        string unitAbrv         = UnitsManager.GetSelectedUnitAbreviation((UnitType)Range.Min.StorageUnit.GenericType);
                        if (unitAbrv != null)
                        {
                            dispName            = dispName + "\r\n(" + unitAbrv + ")";
                        }
                    }
                    // shrink displayRegionFont until {channelname} ({unit}) fits
                    Font displayRegionScaled   = CLGauge.AutoscaleFont(displayRegionFont, displayRegion, dispName, BackgroundGraphics);
                    // draw {channelname} ({unit}) on black display region
                    BackgroundGraphics.DrawString(dispName, displayRegionScaled, Brushes.White, displayRegion, new StringFormat()
                    {
                        Alignment     = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center
                    });

                    // draw a PR label when the hardware would not be able to support the selected channel
                    if (misaligned)
                    {
                        // The precision warning sits directly above the name box, half a radius
                        // wide.
                        SizeF prRegionSize2   = new SizeF(radius * 0.5f, radius * 0.25f);
                        RectangleF prRegion   = new RectangleF(center.X - prRegionSize2.Width / 2, displayRegion.Top - prRegionSize2.Height, prRegionSize2.Width, prRegionSize2.Height);
                        string  prName        = "⚠ PRECISION";
                        // shrink displayRegionFont until label fits
                        Font prRegionScaled   = CLGauge.AutoscaleFont(scaledFont, prRegion, prName, BackgroundGraphics);
                        // draw the label
                        BackgroundGraphics.DrawString(prName, prRegionScaled, Brushes.OrangeRed, prRegion, new StringFormat(StringFormat.GenericDefault)
                        {
                            Alignment     = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        });
                    }

                    // With no range, the warning band, ticks and sub-ticks are all skipped.
                    if (Range != null)
                    {
                        // draw the warning zone marker
                        double totalRange   = Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit;
                        // Stays NaN unless the reference value is valid. The band is drawn only
                        // when the reference lies strictly between Min and Max.
                        double referenceValue = Double.NaN;
                        if (Range.ReferenceValue.IsValid())
                        {
                            referenceValue = Range.ReferenceValue.AsSelectedUnit;
                            if (referenceValue < Range.Max.AsSelectedUnit && referenceValue > Range.Min.AsSelectedUnit)
                            {
                                using (var warnPen      = new HatchBrush(HatchStyle.DarkHorizontal, Color.FromArgb(100, Color.Red), Color.Transparent))
                                {
                                    // calc tic locations in degrees
                                    float ticA          = (float)((referenceValue - Range.Min.AsSelectedUnit) / totalRange) * Degrees;
                                    // ticA is the reference's arc position, ticB is the end of the
                                    // sweep, and ticC lies 20% of the way from ticA to ticB.
                                    // Example: 0–12000 over 180 degrees with a reference of 9000
                                    // gives 135, 180 and 144. After the 180-degree shift these
                                    // become 315, 360 and 324.
                                    float ticB          = Degrees;
                                    float ticC          = (ticB - ticA) * 0.2f;

                                    ticC                = ticA + ticC;

                                    ticA               += 90;
                                    ticA               += (360 - Degrees) / 2;

                                    ticB               += 90;
                                    ticB               += (360 - Degrees) / 2;

                                    ticC               += 90;
                                    ticC               += (360 - Degrees) / 2;

                                    //// redefine circle radi (ellipse is drawn off-center)
                                    var halfCircle2    = GetGaugeRectangle();
                                    // locate the midpoint of the half-circle (offset downward to account for gauge aspect ratio)
                                    var center2        = new PointF((halfCircle2.Left + halfCircle2.Right) / 2, (halfCircle2.Top + halfCircle2.Bottom) / 2 + halfCircle2.Height * 0.26f);
                                    // A square around the center with the needle radius, used for
                                    // the outer arcs. Inset by 10% of the radius, it gives the
                                    // inner arcs.
                                    var elipse         = new RectangleF(center2.X - radius, center2.Y - radius, radius * 2 - 1, radius * 2 - 1);

                                    // part 1/2 - section between turn-on point and referance value
                                    using (var pathP1 = new GraphicsPath())
                                    {
                                        // Each band outline is a radial edge inward from the rim,
                                        // the outer arc, a radial edge back in, and the inner arc
                                        // traced backwards. This forms a closed ring segment.
                                        pathP1.AddLine(Line.Degrees.FindPointAtAngle(center2, ticA, radius * 0.93f), Line.Degrees.FindPointAtAngle(center2, ticA, radius));
                                        // GDI+ AddArc measures angles clockwise from the positive
                                        // x-axis, so the arc runs from 180 to 360 over the upper
                                        // half.
                                        pathP1.AddArc(elipse, ticA % 360, ticC - ticA);
                                        pathP1.AddLine(Line.Degrees.FindPointAtAngle(center2, ticC, radius), Line.Degrees.FindPointAtAngle(center2, ticC, radius * 0.93f));
                                        pathP1.AddArc(RectangleF.Inflate(elipse, radius * -0.1f, radius * -0.1f), ticC % 360, -(ticC - ticA));

                                        // The first part, from the reference to ticC, is filled
                                        // with the translucent red hatch.
                                        BackgroundGraphics.FillPath(warnPen, pathP1);
                                    }
                                    // part 2/2 - section between referance value and max value
                                    using (var pathP2 = new GraphicsPath())
                                    {
                                        pathP2.AddLine(Line.Degrees.FindPointAtAngle(center2, ticC, radius * 0.93f), Line.Degrees.FindPointAtAngle(center2, ticC, radius));
                                        pathP2.AddArc(elipse, ticC % 360, ticB - ticC);
                                        pathP2.AddLine(Line.Degrees.FindPointAtAngle(center2, ticB, radius), Line.Degrees.FindPointAtAngle(center2, ticB, radius * 0.93f));
                                        pathP2.AddArc(RectangleF.Inflate(elipse, radius * -0.1f, radius * -0.1f), ticB % 360, -(ticB - ticC));

                                        Brush pathPen = Cache.GetBrush(warnPen.ForegroundColor);
                                        // The rest of the band, up to the maximum, is filled solid
                                        // in the hatch's translucent red foreground color.
                                        BackgroundGraphics.FillPath(pathPen, pathP2);
                                    }
                                }
                            }
                        }


                        // render the tick marks
                        for (int i = 0; i < TicMarks.Length; i++)
                        {
                            // Uses the same value-to-angle mapping as the needle, so a tick at the
                            // needle's value sits under its tip.
                            float tic       = (float)((TicMarks[i].AsSelectedUnit - Range.Min.AsSelectedUnit) / totalRange) * Degrees;
                            tic            += 90;
                            tic            += (360 - Degrees) / 2;
                            // used in improving label positioning
                            float angle    = tic;
                            // The angle is measured from the 90-degree base, so the cosine terms
                            // below depend on where the label sits around the arc.
                            angle         -= 90;
                            angle         %= 360;
                            if (angle < 0) angle = 360 - angle;
                            // This cosine has a 180-degree period and sets the direction of the
                            // label shift.
                            float cos      = (float)Math.Cos(angle * Math.PI / 90);

                            // NaN angles, such as when a tick equals Min and the span is zero, get
                            // no label or line.
                            if (!float.IsNaN(tic))
                            {
                                var label       = MakeTicString(TicMarks[i]);
                                var measurement = BackgroundGraphics.MeasureString(label, scaledFont);
                                float aspect    = measurement.Width / measurement.Height;
                                // the lower the number the farther from center
                                float angle90m  = 1 - Math.Abs((float)Math.Cos(angle * Math.PI / 180));
                                var textBrush   = Cache.GetBrush(Color.FromArgb(230, Color.White));
                                // Moves each label along its radius according to where it sits.
                                // Example: at tic 180 the angle is 90, cos is -1 and angle90m is
                                // 1, so the label moves inward by a third of its width. At tic 270
                                // the angle is 180, cos is 1 and angle90m is 0, so it moves
                                // outward by 0.75 of its height.
                                float bump      = (1 - angle90m) * cos * (measurement.Height * 0.75f) + measurement.Width / 3 * angle90m * cos;
                                var arrowPoint  = Line.Degrees.FindPointAtAngle(center, tic, ticRadius + bump);
                                var labelRect   = new RectangleF(arrowPoint.X - measurement.Width / 2, arrowPoint.Y - measurement.Height / 2, measurement.Width, measurement.Height);
                                BackgroundGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                                BackgroundGraphics.DrawString(label, scaledFont, textBrush, labelRect, new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip) {
                                    Alignment     = StringAlignment.Center,
                                    LineAlignment = StringAlignment.Center,
                                    Trimming      = StringTrimming.None
                                });

                                // Primary tick lines run from 90% to 98% of the radius. Sub-ticks
                                // stop at 95%, so they are shorter.
                                var ticPoint1   = Line.Degrees.FindPointAtAngle(center, tic, radius * 0.98f);
                                var ticPoint2   = Line.Degrees.FindPointAtAngle(center, tic, radius * 0.90f);

                                var ticPen      = Cache.GetPen(Color.White, 1.5f * scl, DashStyle.Solid);
                                BackgroundGraphics.DrawLine(ticPen, ticPoint2, ticPoint1);
                            }
                        }

                        // render the sub-tick marks
                        for (int i = 0; i < SubTics.Length; i++)
                        {
                            // Uses the same mapping as the primary ticks, with no label and no NaN
                            // check.
                            float tic  = (float)((SubTics[i].AsSelectedUnit - Range.Min.AsSelectedUnit) / totalRange) * Degrees;
                            tic       += 90;
                            tic       += (360 - Degrees) / 2;
                            
                            var p1     = Line.Degrees.FindPointAtAngle(center, tic, radius * 0.98f);
                            var p2     = Line.Degrees.FindPointAtAngle(center, tic, radius * 0.95f);

                            var pen    = Cache.GetPen(Color.White, 1.5f * scl, DashStyle.Solid);
                            BackgroundGraphics.DrawLine(pen, p2, p1);
                        }
                        
                    }
                }
                
            }

            #endregion
        }

        /// <summary>
        /// Draws a marker triangle on the rim, just outside the needle radius, for the given value.
        /// The value's fraction is clamped to 0..1, so out-of-range values stay at the ends: 15000
        /// on a 0–12000 range clamps to 1 and sits at Max.
        /// </summary>
        private void RenderEdgeTriangle(Graphics g, DimensionedQuantity value, Color color, string text)
        {
            // orient 0 at the bottom
            double min    = Range.Min.AsSelectedUnit;
            double max    = Range.Max.AsSelectedUnit;
            double span   = max - min;
            double update = (value.AsSelectedUnit - min) / span;
            update        = Math.Min(1, update);
            update        = Math.Max(0, update);
            double angle  = Degrees * update + 90 + (360 - Degrees) / 2d;

            // The triangle's size is ten GaugeScale units.
            float scl         = 10 * GaugeScale;

            var halfCircle    = GetGaugeRectangle();
            // locate the midpoint of the half-circle (offset downward to account for gauge aspect ratio)
            var center        = new PointF((halfCircle.Left + halfCircle.Right) / 2, (halfCircle.Top + halfCircle.Bottom) / 2 + halfCircle.Height * 0.26f);
            // The markers sit at 95% of half the rectangle's width, which is beyond the needle
            // radius of width/2.35.
            var r             = (float)halfCircle.Width / 2 * 0.95f;
            PointF p          = Line.Degrees.FindPointAtAngle(center, (float)angle, r);
            
            // Rotated by angle+270 to match its position on the arc. Its outline uses a darker
            // shade of the same color.
            Triangle.FillTriangle (g, Cache.GetBrush(color), Point.Round(p), (float)scl, (float)angle + 270);
            Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1), 1, DashStyle.Solid), Point.Round(p), (float)scl, (float)angle + 270);

            if (!Panel.BestPerformanceMode && !String.IsNullOrEmpty(text))
            {
                // The label curves around the center just outside the triangle and is skipped in
                // best-performance mode or when the text is empty.
                g.DrawRoundText(Cache.GetBrush(Panel.ForeColor), text, Panel.Font, center.X, center.Y, r + scl / 2, (float)angle);
            }
        }

        private void RenderSetPointIndicator(Graphics g)
        {
            // The set-point marker is always yellow and labelled "LC".
            RenderEdgeTriangle(g, SetPointIndicatorValue, Color.Yellow, "LC");
        }

        /// <summary>
        /// When this gauge is selected, hit testing is left to the base class. Otherwise the point
        /// is tested against this gauge's own shape.
        /// </summary>
        public override GaugeHitType HitTest(PointF point)
        {
            GaugeHitType result = GaugeHitType.NoHit;

            if (Panel.SelectedGauge == this)
            {
                result = base.HitTest(point);
            }
            else
            {
                var circle0                 = GetGaugeRectangle();

                // The gauge rectangle is shifted by Location so it matches the coordinate space of
                // the point being tested.
                var circle                  = new RectangleF(circle0.Left + Location.X, circle0.Top + Location.Y, circle0.Width, circle0.Height);
                var radius                  = (float)circle.Width / 2;
                var center                  = new PointF((circle.Left + circle.Right) / 2, (circle.Top + circle.Bottom) / 2 + circle.Height * 0.26f);
                var distanceToCenter        = Line.FindDistance(center, point);

                // We test the top "circle" of the half-circle separately. Neither "circle" is true...
                if ((point.Y <= center.Y + (radius * 0.07f) && distanceToCenter <= radius) || distanceToCenter <= radius * 0.25f)
                {
                    result = GaugeHitType.Gauge;
                }
            }

            return result;
        }

        /// <summary>
        /// Turns a click inside the circle into a value on the range and reports it. Here
        /// e.Location is used without the Location offset applied in HitTest.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);

            // recalculate half circle bounds, center point and radius
            var circle                  = GetGaugeRectangle();
            var center                  = new PointF((circle.Left + circle.Right) / 2, (circle.Top + circle.Bottom) / 2 + circle.Height * 0.26f);
            var radius                  = (float)circle.Width / 2;

            // check to see if the mouse click was in the circle
            if (Line.FindDistance(center, e.Location) <= radius)
            {
                float degress = Line.Degrees.FindAngleOfLine(center, e.Location);
                // Translate angle into 0-360° range. Essentially we map the upper half circle, then negate the rest of the circle
                // -1 to 0   -> -1 to 0
                // -179 to 0 -> -1 to 0
                // -179 to -90 -> -180 to -90, gets mapped by -90° adjustment.
                // -90 to -180 -> 0 to 90, gets mapped by +90° adjustment
                // All other results will be negative.
                if (degress < 0 && degress > -90) degress = 0;
                if (degress > -90 && degress < -180) degress = -180;

                while(degress < 0)
                    degress += 360;

                // The angle is divided by Degrees and clamped to 0..1, then mapped linearly onto
                // the range. Example: 90 with Degrees at 180 gives 0.5, which is 6000 on a 0–12000
                // range.
                float percent = Math.Max( Math.Min( degress / Degrees, 1), 0);
                double min    = Range.Min.AsSelectedUnit;
                double max    = Range.Max.AsSelectedUnit;
                double span   = max - min;
                double value  = percent * span + min;

                // Built in the currently selected unit, and passed to OnRangeClicked with a
                // default second quantity.
                var dv        = new DimensionedQuantity(value, GetSelectedUnit());
                OnRangeClicked(dv, default(DimensionedQuantity), Range);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Rebuilds the background first if it is dirty, so the cached layer is current before
            // base.OnPaint runs and before the needle and markers are drawn over it.
            if (BackgroundDirty) RenderBackground();

            base.OnPaint(e);

            RenderNeedle(e.Graphics);

            // Min/max markers are hidden while the panel runs a needle sweep.
            if (PinMinMax && !Panel.PerformingNeedleSweep)
            {
                int alpha        = 255;
                // The markers are drawn at alpha 100 instead of fully opaque while the channel
                // manager is not logging.
                if (!ChannelManager.Logging) alpha = 100;

                if (PinMinMax)
                {
                    if (MinValueSeen.IsSet) RenderEdgeTriangle(e.Graphics, MinValueSeen, Color.FromArgb(alpha, Color.LawnGreen), "MIN");
                    if (MaxValueSeen.IsSet) RenderEdgeTriangle(e.Graphics, MaxValueSeen, Color.FromArgb(alpha, Color.Red), "MAX");
                }
            }

            // The set-point marker is drawn last, on top of the needle and the min/max markers.
            if (SetPointIndicatorEnabled)
            {
                RenderSetPointIndicator(e.Graphics);
            }
        }

        /// <summary>
        /// Copies this gauge's values to another gauge
        /// </summary>
        /// <param name="gauge"></param>
        protected override void Assign(CLGauge gauge)
        {
            // Runs the base copy first. Degrees and RingColor are copied only when the target is a
            // CLCircularGauge.
            base.Assign(gauge);

            CLCircularGauge otherCircularGauge = gauge as CLCircularGauge;
            if (otherCircularGauge != null)
            {
                otherCircularGauge.Degrees   = Degrees;
                otherCircularGauge.RingColor = RingColor;
            }
        }

        /// <summary>
        /// Clones this gauge
        /// </summary>
        /// <returns>The clone of the gauge</returns>
        public override object Clone()
        {
            // The clone shares this gauge's panel. Its constructor sets the defaults, which Assign
            // then overwrites.
            CLHalfCircularGauge result   = new CLHalfCircularGauge(Panel);
            Assign(result);
            return result;
        }
    }
}
