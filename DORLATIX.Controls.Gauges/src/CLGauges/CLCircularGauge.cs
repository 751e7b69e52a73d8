/*
 * Draws a round dial gauge for one channel quantity: a cached background holding the bezel, the
 * name and unit label, tick labels, tick and sub-tick lines and an optional band past a reference
 * value, with the needle and the min, max and set-point markers painted over it on each paint.
 * Every value is placed at the same angle: its fraction of Range times Degrees, plus 90, plus half
 * of the opening (360 - Degrees), and OnMouseDown runs this mapping backwards to turn a click into
 * a value. The Range setter is the shared hub. It marks the background dirty, keeps the tick-count
 * and precision ring editors in step, and re-renders the background. The editors' ValueChanged
 * handlers write back through that setter and flag the panel template as edited. All sizes follow
 * from GetGaugeRectangle and GaugeScale, so the drawing scales with the control.
 */
using DORLATIX.Channels;
using DORLATIX.Localization;
using DORLATIX.Utils;
using Units = DORLATIX.Channels.Units;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    /// <summary>
    /// A circular looking gauge.
    /// </summary>
    public class CLCircularGauge : CLBaseCircularGauge
    {
        /// <summary>
        /// Range of the channel shown on this gauge.
        /// </summary>
        private DisplayRange _Range;
        /// <summary>
        /// Gauge ring editor for controlling the tick count.
        /// </summary>
        private GaugeRingEditor ticksRingEditor;
        /// <summary>
        /// Gauge ring editor for controlling the displayed decimal precision.
        /// </summary>
        private GaugeRingEditor precisionRingEditor;

        /// <summary>
        /// Gets a copy of the background bitmap for this gauge.
        /// </summary>
        /// <returns></returns>
        static private Bitmap GetBackgroundBitmap()
        {
            // RenderBackground wraps the returned bitmap in a using block, so the caller disposes
            // it once it has been drawn.
            return Properties.Resources.brirolio_gauge_bezel_e;
        }
        /// <summary>
        /// Color of the gauge ring.
        /// </summary>
        public Color RingColor { get; set; }
        /// <summary>
        /// Array containing points of the needle polygon.
        /// </summary>
        readonly PointF[] _needlePolygonPoints = new PointF[3];

        /// <summary>
        /// Creates the gauge on the given panel.
        /// </summary>
        /// <param name="panel"></param>
        public CLCircularGauge(CLGaugePanel panel)
            : base(panel)
        {
            // The tick font is only a template. RenderBackground builds a new font from it, scaled
            // by GaugeScale.
            TicFont = new Font(panel.GetEmebeddedFont(), 7, FontStyle.Bold);
            RingColor = Color.DarkGray;
            Degrees = 300;
            // Range is assigned before either ring editor exists, so the setter's null check on
            // the editors skips syncing them here; the editors instead take their starting values
            // from Range.Ticks and Range.Precision below.
            Range = new DisplayRange("Engine Speed", new DimensionedQuantity(0.0, Units.Unit.RPM.rpm), new DimensionedQuantity(12000, Units.Unit.RPM.rpm), 3)
            {
                Ticks = 11,
            };
            Value = new DimensionedQuantity(0.0d, Units.Unit.RPM.rpm);

            // Add a the ticks editor
            ticksRingEditor = new GaugeRingEditor(this, "Ticks")
            {
                Increment = 1,
                MinValue = 2,
                MaxValue = 31,
                RadiusOffset = 10.0f,
                Value = Range.Ticks,
            };
            // Changing the tick count from the ring writes back through the Range setter, which
            // redraws the background with the new ticks.
            ticksRingEditor.ValueChanged += TicksRingEditor_ValueChanged;
            RingEditors.Add(ticksRingEditor);

            // Add a precision editor.
            precisionRingEditor = new GaugeRingEditor(this, "Precision")
            {
                Increment = 1,
                MinValue = -1,
                MaxValue = 15,
                RadiusOffset = 40,
                Value = Range.Precision,
            };
            // The precision ring is allowed to go down to -1, one below zero, and up to 15.
            precisionRingEditor.ValueChanged += PrecisionRingEditor_ValueChanged;
            RingEditors.Add(precisionRingEditor);
        }

        /// <summary>
        /// Info determining the number of divisions that should be on this gauge;
        /// </summary>
        public override AutoDivisionsInfo DivisionInfo
        {
            get
            {
                // A new AutoDivisionsInfo is built on every read of this property, with fixed
                // arguments.
                return new AutoDivisionsInfo(0, 7, 4, 25);
            }
        }

        private void PrecisionRingEditor_ValueChanged(object sender, EventArgs e)
        {
            // Range is read, changed and then assigned back so that the Range setter runs: it
            // marks the background dirty, re-syncs both editors and re-renders. Setting the
            // template-edited flag afterwards tells the panel that its layout has changed.
            DisplayRange newRange = Range;
            newRange.Precision = (int)((GaugeRingEditor)sender).Value;
            Range = newRange;
            Panel.TemplateEdited = true;
        }
        private void TicksRingEditor_ValueChanged(object sender, EventArgs e)
        {
            // Same write-back pattern as the precision handler: assigning Range is what triggers
            // the redraw with the new tick count.
            DisplayRange newRange = Range;
            newRange.Ticks = (int)((GaugeRingEditor)sender).Value;
            Range = newRange;
            Panel.TemplateEdited = true;
        }

        /// <summary>
        /// Number of degrees that the gauge openning is.
        /// </summary>
        [System.ComponentModel.DefaultValue(300)]
        public float Degrees { get; set; }
        /// <summary>
        /// Ticmarks that are displayed.
        /// </summary>
        private DimensionedQuantity[] TicMarks { get; set; }
        /// <summary>
        /// SubTicMarks that are displayed.
        /// </summary>
        public DimensionedQuantity[] SubTics { get; private set; }
        /// <summary>
        /// Calculates SubTicMarks that should be displayed.
        /// </summary>
        /// <param name="primaryTics"></param>
        /// <returns></returns>
        DimensionedQuantity[] CalcSubTics(DimensionedQuantity[] primaryTics)
        {
            // Each gap between two primary ticks is split into between + 1 equal parts, which puts
            // between sub ticks inside the gap. With primary ticks at 0 and 1200 rpm, inStep is
            // 240 and the sub ticks fall at 240, 480, 720 and 960. The array holds
            // (primaryTics.Length - 1) * between entries, so at least one primary tick is needed,
            // and a single tick gives an empty array.
            int between = 4;
            DimensionedQuantity[] subTics = new DimensionedQuantity[(primaryTics.Length - 1)*between];
            for (int c = 1; c < primaryTics.Length; c++)
            {
                DimensionedQuantity step = primaryTics[c] - primaryTics[c - 1];
                // The divisor and the multiplier are built as DimensionedQuantity values in the
                // step's own storage unit, so that the arithmetic stays in that unit.
                DimensionedQuantity inStep = step/new DimensionedQuantity(between + 1, step.StorageUnit);
                for (int i = 0; i < between; i++)
                    subTics[(c - 1)*between + i] = primaryTics[c - 1] + inStep*new DimensionedQuantity(i + 1, inStep.StorageUnit);
            }
            return subTics;
        }


        /// <summary>
        /// Range of the channel shown on the gauge.
        /// </summary>
        public override DisplayRange Range
        {
            get
            {
                return _Range;
            }
            set
            {
                // The dirty flag is set before rendering. If RenderBackground returns early
                // because it has no graphics yet, OnPaint still sees the flag and renders later.
                BackgroundDirty = true;
                _Range = value;
                // Both editors are checked because the constructor assigns Range before they are
                // created.
                if ((value != null) && (ticksRingEditor != null) && (precisionRingEditor != null))
                {
                    ticksRingEditor.Value = value.Ticks;
                    precisionRingEditor.Value = value.Precision;
                }
                // The background is rebuilt at once and the control is invalidated, so the new
                // ticks and labels show on the next paint.
                RenderBackground();
                Invalidate();
            }
        }
        /// <summary>
        /// Returns the rectangle that encapsulates the area that gauge is drawn into.
        /// </summary>
        /// <returns></returns>
        RectangleF GetGaugeRectangle()
        {
            // The gauge is a square whose side is 95% of the control's smaller side, centred in
            // the control. For a 200 x 100 control, size is 95 and the rectangle is (52.5, 2.5,
            // 95, 95).
            float size = Math.Min(Width, Height);
            size -= size * 0.05f;
            // Center the gauge
            return new RectangleF(Width/2.0f - size/2, Height/2.0f - size/2, size, size);
        }

        /// <summary>
        /// Draws the needle as a triangle. Its tip lies at 0.8 of the radius and its base sits 0.1
        /// of the radius behind the centre, with the two base corners 2 * GaugeScale to either
        /// side. Unless the panel is in best performance mode, a half-transparent black copy and a
        /// thin white highlight are drawn over it.
        /// </summary>
        private void RenderNeedle(Graphics g, DimensionedQuantity value, Color color)
        {
            if (Range != null)
            {
                // An unset value draws nothing. A NaN value falls back to Range.Min, and if that
                // is NaN as well, to zero with no unit.
                if (!value.IsSet)
                    return;
                if (double.IsNaN(value.AsSelectedUnit))
                    value = Range.Min;
                if (double.IsNaN(value.AsSelectedUnit))
                    value = new DimensionedQuantity(0, null);

                float adjustFactor = GaugeScale;
                DimensionedQuantity range = Range.Max - Range.Min;
                // Angle of the needle
                float angle = (float)((value - Range.Min)/range).Value*Degrees;
                // Adjust from the top of the screen
                angle += 90;
                // Adjust so the gauge appears in the center of the opening with the value of Range.Min at the left.
                angle += (360 - Degrees)/2;
                RectangleF gaugeRect = GetGaugeRectangle();
                float gaugeRadius = gaugeRect.Width/2.0f;
                PointF gaugeCenter = new PointF((gaugeRect.Left + gaugeRect.Right)/2.0f, (gaugeRect.Top + gaugeRect.Bottom)/2.0f);

                PointF endPoint = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(gaugeCenter, angle, gaugeRadius*0.8f);
                float radius = (gaugeRadius)*0.1f;
                // A negative distance places the back point on the opposite side of the centre
                // from the tip, so the needle runs across the hub.
                PointF backPoint = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(gaugeCenter, angle, -radius);

                // The single three-point array is refilled and reused for each polygon drawn in
                // this method, instead of allocating new arrays.
                _needlePolygonPoints[0] = endPoint;
                _needlePolygonPoints[1] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle - 90, 2*adjustFactor);
                _needlePolygonPoints[2] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle + 90, 2*adjustFactor);
                g.DrawPolygon(Cache.GetPen(color, 1.1f*adjustFactor, System.Drawing.Drawing2D.DashStyle.Solid), _needlePolygonPoints);
                g.FillPolygon(Cache.GetBrush(color), _needlePolygonPoints);

                if (!Panel.BestPerformanceMode)
                {
                    // The corners are the same as the main needle's, so this half-transparent
                    // black fill darkens the needle just drawn.
                    _needlePolygonPoints[0] = endPoint;
                    _needlePolygonPoints[1] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle - 90, 2*adjustFactor);
                    _needlePolygonPoints[2] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle + 90, 2*adjustFactor);
                    g.FillPolygon(Cache.GetBrush(System.Drawing.Color.FromArgb(128, System.Drawing.Color.Black)), _needlePolygonPoints);

                    // The highlight triangle's far corner is the back point moved 2 * GaugeScale
                    // along the needle direction.
                    _needlePolygonPoints[2] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle, 2*adjustFactor);
                    _needlePolygonPoints[0] = endPoint;
                    float ang = angle;
                    ang = ang%360.0f;
                    if (ang < 0)
                        ang = 360.0f - ang;

                    // The value is cos(2 * ang): the angle is in degrees, and dividing by 90
                    // instead of 180 doubles it. It is clamped to zero or below, so mult ranges
                    // from 0 to 1. At ang 90 the cosine is -1, mult is 0 and the highlight
                    // collapses; at ang 45 the cosine is 0 and mult is 1.
                    float strengthFactor = (float)Math.Cos(ang*Math.PI/90.0);
                    if (strengthFactor > 0)
                        strengthFactor = 0;
                    float rightMiddle = -Line.FindDistance(DORLATIX.Utils.Line.Degrees.FindPointAtAngle(backPoint, angle + 90, 2*adjustFactor), _needlePolygonPoints[2]);
                    float mult = 1 + strengthFactor;
                    // The third corner is placed from the far corner at 45 degrees to the needle,
                    // on one side below 270 and on the other side from 270 up. Its distance is the
                    // negative corner spacing scaled by mult.
                    _needlePolygonPoints[1] = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(_needlePolygonPoints[2], angle + (angle < 270 ? -180/4 : 180/4), rightMiddle*mult);

                    g.FillPolygon(Cache.GetBrush(System.Drawing.Color.FromArgb(75, System.Drawing.Color.White)), _needlePolygonPoints);
                }
            }
        }
        /// <summary>
        /// Draws the gauge needle on the specified graphics object.
        /// </summary>
        /// <param name="g"></param>
        private void RenderNeedle(Graphics g)
        {
            // Only a set Value with a Range is drawn, and it uses the gauge's needle colour.
            if ((Range != null) && (Value.IsSet))
                RenderNeedle(g, Value, NeedleColor);
        }
        /// <summary>
        /// Scale factor to apply to lines and text.
        /// </summary>
        float GaugeScale
        {
            // This is the gauge radius divided by 100, so a gauge with a radius of 100 px draws at
            // scale 1.0 and one with a radius of 150 px draws at 1.5.
            get { return GetGaugeRectangle().Width/2.0f/100.0f; }
        }
        /// <summary>
        /// Type of render this gauges does.
        /// </summary>
        public override GaugeAddType GaugeType
        {
            get { return GaugeAddType.Circular; }
        }

        /// <summary>
        /// Calculates the rectangle that the editor should be rendered in.
        /// </summary>
        /// <returns></returns>
        protected override RectangleF CalculateEditorRect()
        {
            RectangleF r = GetGaugeRectangle();
            // The editor area is the gauge square grown by 10 px on every side.
            r.Inflate(10, 10);
            return r;
        }

        /// <summary>
        /// Renders this gauges background image.
        /// </summary>
        protected override void RenderBackground()
        {
            // Without background graphics there is nothing to draw into. BackgroundDirty stays set
            // in that case, so OnPaint tries again later.
            if (BackgroundGraphics == null)
                return;
            
            BackgroundGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            BackgroundGraphics.CompositingQuality = CompositingQuality.HighQuality;
            BackgroundGraphics.SmoothingMode = SmoothingMode.HighQuality;

            // The precision check is taken before the tick marks are recomputed for this render.
            bool needsPrecisionFlag = AreTickMarksMisaligned();
            TicMarks = CalcTicMarks();
            // Sub ticks come from the tick marks just computed, so these two steps must run in
            // this order.
            SubTics = CalcSubTics(TicMarks);

            BackgroundGraphics.Clear(Color.Transparent);
            // The dirty flag is cleared before drawing, so a Range change made during this render
            // would set it again.
            BackgroundDirty = false;
            RectangleF gaugeRect = GetGaugeRectangle();
            gaugeRect = Rectangle.Round(gaugeRect);
            float radius = gaugeRect.Width/2.0f;
            float scaleFactor = GaugeScale;
            // The tick font size follows the gauge scale. Below 11 the generic sans-serif family
            // replaces the template's family: a 7 pt template at scale 1.5 gives 10.5 and
            // switches, while at scale 2 it gives 14 and keeps the original family.
            float fontSize = scaleFactor*TicFont.Size;
            FontFamily fontFamily = TicFont.FontFamily;
            if (fontSize < 11)
                fontFamily = FontFamily.GenericSansSerif;
            using (Font ticFont = new Font(fontFamily, fontSize, TicFont.Style))
            {
                PointF gaugeCenter = new PointF((gaugeRect.Left + gaugeRect.Right)/2.0f, (gaugeRect.Top + gaugeRect.Bottom)/2.0f);
                float ringRadius = (float)radius*0.6f;
                float eWidth = gaugeRect.Width*1.0f;
                RectangleF ellipseBounds = new RectangleF(gaugeCenter.X - eWidth/2, gaugeCenter.Y - eWidth/2, eWidth, eWidth);
                ellipseBounds = Rectangle.Round(ellipseBounds);
                // The shadow is drawn first and the bezel bitmap is stretched over the same
                // rounded square, so the bezel covers the shadow except where it spills past the
                // edge.
                Shadow.DrawEllipseShadow(BackgroundGraphics, ellipseBounds, Brushes.Black, 0, 2, 5);
                using (Bitmap gaugeBezel = GetBackgroundBitmap())
                    BackgroundGraphics.DrawImage(gaugeBezel, ellipseBounds, new Rectangle(0, 0, gaugeBezel.Width, gaugeBezel.Height), GraphicsUnit.Pixel);
                
                // The name box is 40% of the gauge width and 0.2 of the radius tall. It starts 0.1
                // of the radius below the centre.
                SizeF nameSz = new SizeF(gaugeRect.Width*0.4f, radius*0.2f);

                RectangleF nameRect = new RectangleF(gaugeCenter.X - nameSz.Width/2, gaugeCenter.Y + radius*0.1f, nameSz.Width, nameSz.Height);
                Font nameFont = Cache.GetFont(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
                string name = (Range != null ? Range.Name : null) ?? "";
                // When the range has a storage unit, the abbreviation of the unit currently
                // selected for that unit type is added on a second line in parentheses. If the
                // lookup returns null, the name stays on one line.
                if (Range != null && Range.Min.StorageUnit != null)
                {
                    string unit = Units.UnitsManager.GetSelectedUnitAbreviation((Units.UnitType)Range.Min.StorageUnit.GenericType);
                    if (unit != null)
                        name += "\r\n(" + unit + ")";
                }
                // The label font is fitted to the name box, so long names shrink instead of
                // spilling out.
                Font autoscaleFont = CLGauge.AutoscaleFont(nameFont, nameRect, name, BackgroundGraphics);
                BackgroundGraphics.DrawString(name, autoscaleFont, Brushes.White, Rectangle.Round(nameRect), new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center,
                });
                if (Range != null)
                {
                    if (needsPrecisionFlag)
                    {
                        SizeF szf = new SizeF(radius*.5f, radius*0.25f);
                        // The warning sits below the name, 0.3 of the radius under the centre, in
                        // a box half the radius wide. Its text is localized.
                        RectangleF r = new RectangleF(gaugeCenter.X - szf.Width/2, gaugeCenter.Y + radius*0.3f, szf.Width, szf.Height);
                        string txt = "⚠ " + "PRECISION".Localize();
                        Font f = CLGauge.AutoscaleFont(ticFont, r, txt, BackgroundGraphics);
                        BackgroundGraphics.DrawString(txt, f, Brushes.OrangeRed, r, new StringFormat(StringFormat.GenericDefault)
                        {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center,
                        });
                    }
                    // This span is in the selected unit, like every value mapped to an angle
                    // below. A zero span makes the angles NaN.
                    double range = Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit;

                    // Calculate the angle to start rendering the over value range.
                    double referenceValue = double.NaN;
                    if (Range.ReferenceValue.IsValid())
                    {
                        referenceValue = Range.ReferenceValue.AsSelectedUnit;
                        // The band past the reference value is drawn only when the reference lies
                        // strictly inside the range. A reference equal to Min or Max, or outside
                        // the range, draws no band.
                        if (referenceValue < Range.Max.AsSelectedUnit && referenceValue > Range.Min.AsSelectedUnit)
                        {
                            using (HatchBrush backHatch = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkHorizontal, Color.FromArgb(100, Color.Red), Color.Transparent))
                            {
                                // The band is split: the first 20% of the sweep past the reference
                                // is hatched, and the rest is solid. With Degrees 300, a 0 to
                                // 12000 range and a reference of 9000, the start is 225, the stop
                                // is 300 and the transition is 15, which puts the hatch from 345
                                // to 360 and the solid part from 360 to 420 after the usual +120
                                // offset.
                                float overStartAngle = (float)(referenceValue - Range.Min.AsSelectedUnit)/(float)(range)*Degrees;
                                float overStopAngle = Degrees;
                                float sizeDividerRatio = 0.2f;
                                float transition = (overStopAngle - overStartAngle)*sizeDividerRatio;
                                float transEndAngle = overStartAngle + transition;
                                overStartAngle += 90;
                                overStartAngle += (360 - Degrees)/2;
                                overStopAngle += 90;
                                overStopAngle += (360 - Degrees)/2;
                                transEndAngle += 90;
                                transEndAngle += (360 - Degrees)/2;
                                using (GraphicsPath path = new GraphicsPath())
                                {
                                    path.AddLine(Line.Degrees.FindPointAtAngle(gaugeCenter, overStartAngle, radius*0.8f), Line.Degrees.FindPointAtAngle(gaugeCenter, overStartAngle, radius*1f));
                                    // Inflating by -0.25 and -0.16 of the radius gives arcs at
                                    // 0.75 and 0.84 of the radius. The path goes out along the
                                    // start ray, then along the inner arc, then back along the
                                    // outer arc in reverse, which closes a ring segment.
                                    path.AddArc(RectangleF.Inflate(gaugeRect, radius*-0.25f, radius*-0.25f), overStartAngle%360.0f, transEndAngle - overStartAngle);
                                    path.AddLine(Line.Degrees.FindPointAtAngle(gaugeCenter, transEndAngle, radius*1f), Line.Degrees.FindPointAtAngle(gaugeCenter, transEndAngle, radius*0.75f));
                                    path.AddArc(RectangleF.Inflate(gaugeRect, radius*-0.16f, radius*-0.16f), transEndAngle%360.0f, -(transEndAngle - overStartAngle));
                                    BackgroundGraphics.FillPath(backHatch, path);
                                }
                                using (GraphicsPath path = new GraphicsPath())
                                {
                                    path.AddLine(Line.Degrees.FindPointAtAngle(gaugeCenter, transEndAngle, radius*0.6f), Line.Degrees.FindPointAtAngle(gaugeCenter, transEndAngle, radius*0.7f));
                                    path.AddArc(RectangleF.Inflate(gaugeRect, radius*-0.25f, radius*-0.25f), transEndAngle%360.0f, overStopAngle - transEndAngle);
                                    path.AddLine(Line.Degrees.FindPointAtAngle(gaugeCenter, overStopAngle, radius*50f), Line.Degrees.FindPointAtAngle(gaugeCenter, overStopAngle, radius*0.6f));
                                    path.AddArc(RectangleF.Inflate(gaugeRect, radius*-0.16f, radius*-0.16f), overStopAngle%360.0f, -(overStopAngle - transEndAngle));
                                    // The remaining segment is filled solid with the hatch's
                                    // translucent red foreground colour.
                                    BackgroundGraphics.FillPath(Cache.GetBrush(backHatch.ForegroundColor), path);
                                }
                            }
                        }
                    }
                    for (int c = 0; c < TicMarks.Length; c++)
                    {
                        float angle = (float)((TicMarks[c].AsSelectedUnit - Range.Min.AsSelectedUnit)/(range))*Degrees;
                        // Adjust from the top of the screen
                        angle += 90;
                        // Adjust so the gauge appears in the center of the opening with the value of Range.Min at the left.
                        angle += (360 - Degrees)/2;

                        // Tick labels use the angle turned back by 90 and wrapped into 0 to 360.
                        // That angle sets how far each label is pushed off the 0.6-radius label
                        // ring, so labels keep clear of the ring as their orientation changes.
                        float tweakAngle = angle;
                        tweakAngle -= 90;
                        tweakAngle = tweakAngle%360;
                        while (tweakAngle < 0)
                            tweakAngle += 360;

                        float textHorizScale = (float)Math.Cos(tweakAngle*Math.PI/90.0);
                        // A NaN angle, as from a zero-width range, skips both the label and the
                        // tick line.
                        if (!float.IsNaN(angle))
                        {
                            string s = MakeTicString(TicMarks[c]);
                            SizeF textSize = BackgroundGraphics.MeasureString(s, ticFont);
                            // horizPortion is 0 where the cosine is ±1 and 1 where it is 0. At
                            // tweakAngle 0, fontOffset is 0.75 of the text height (outward). At
                            // tweakAngle 90, textHorizScale is cos 180 = -1, so fontOffset is
                            // minus a third of the text width and the label moves inward.
                            float horizPortion = 1.0f - Math.Abs((float)Math.Cos(tweakAngle*Math.PI/(180)));

                            Color secondaryColor = Color.White;

                            Brush txtBrush = Cache.GetBrush(Color.FromArgb(230, Color.White));
                            float fontOffset = ((1 - horizPortion)*textHorizScale*(textSize.Height*3/4) + (textSize.Width/3.0f*horizPortion*textHorizScale));
                            PointF txtPoint = Line.Degrees.FindPointAtAngle(gaugeCenter, angle, ringRadius + fontOffset);
                            RectangleF txtRect = new RectangleF(txtPoint.X - textSize.Width/2, txtPoint.Y - textSize.Height/2, textSize.Width + 0.5f, textSize.Height + 0.5f);
                            BackgroundGraphics.DrawString(s, ticFont, txtBrush, Rectangle.Round(txtRect), new System.Drawing.StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoClip, Trimming = StringTrimming.None });

                            // Major tick lines run from 0.76 to 0.835 of the radius.
                            PointF p1 = Line.Degrees.FindPointAtAngle(gaugeCenter, angle, radius*0.835f);
                            PointF p2 = Line.Degrees.FindPointAtAngle(gaugeCenter, angle, radius*0.76f);
                            Pen pen = Cache.GetPen(Color.FromArgb(160, secondaryColor), 1.5f*scaleFactor, DashStyle.Solid);
                            BackgroundGraphics.DrawLine(pen, p2, p1);
                        }
                    }
                    // Draw sub tick marks
                    for (int c = 0; c < SubTics.Length; c++)
                    {
                        float angle = (float)((SubTics[c].AsSelectedUnit - Range.Min.AsSelectedUnit)/(range))*Degrees;
                        // Adjust from the top of the screen
                        angle += 90;
                        // Adjust so the gauge appears in the center of the opening with the value of Range.Min at the left.
                        angle += (360 - Degrees)/2;
                        // Sub ticks share the same outer end at 0.835 of the radius but only reach
                        // in to 0.80, so they are shorter than the major ticks.
                        PointF p1 = Line.Degrees.FindPointAtAngle(gaugeCenter, angle, radius*0.835f);
                        PointF p2 = Line.Degrees.FindPointAtAngle(gaugeCenter, angle, radius*0.80f);
                        Color secondaryColor = Color.White;
                        Pen pen = Cache.GetPen(Color.FromArgb(160, secondaryColor), 1.5f*scaleFactor, DashStyle.Solid);
                        BackgroundGraphics.DrawLine(pen, p2, p1);
                    }
                }
            }
        }

        private void RenderEdgeTriangle(Graphics g, DimensionedQuantity value, Color color, string text)
        {
            // The value's fraction of the range is clamped to 0..1, so values below Min or above
            // Max pin the marker at the matching end of the sweep instead of running into the
            // opening.
            double min = Range.Min.AsSelectedUnit;
            double range = Range.Max.AsSelectedUnit - min;
            double normalizedValue = (value.AsSelectedUnit - min)/range;
            normalizedValue = Math.Min(1, normalizedValue);
            normalizedValue = Math.Max(0, normalizedValue);

            double angle = (Degrees*normalizedValue) + 90 + (360 - Degrees)/2; // adjust for North being at angle 0
            float offset = 0.0f;

            // The triangle is sized at 10 * GaugeScale and sits at 0.92 of the radius. It is
            // rotated by the angle plus 270.
            float scale = 10*GaugeScale;
            RectangleF gaugeBounds = GetGaugeRectangle();
            PointF center = new PointF((gaugeBounds.Left + gaugeBounds.Right)/2, (gaugeBounds.Top + gaugeBounds.Bottom)/2);
            float radius = (gaugeBounds.Width/2)*0.92f;
            PointF onEdge = Line.Degrees.FindPointAtAngle(center, (float)angle, radius + offset);

            Triangle.FillTriangle(g, Cache.GetBrush(color), Point.Round(onEdge), scale, (float)angle + 90 + 180);
            Triangle.DrawTriangle(g, Cache.GetPen(color.Adjust(-1.0f), 1, DashStyle.Solid), Point.Round(onEdge), scale, (float)angle + 90 + 180);
            if (!Panel.BestPerformanceMode)
            {
                // The label is drawn along the rim just outside the triangle, and only when best
                // performance mode is off.
                if (!string.IsNullOrEmpty(text))
                    TextExtensions.DrawRoundText(g, Cache.GetBrush(Panel.ForeColor), text, Panel.Font, center.X, center.Y, radius + (scale/2), (float)angle);
            }
        }

        /// <summary>
        /// Draws the targeted value indicator on the specified graphics object.
        /// </summary>
        /// <param name="g"></param>
        private void RenderSetPointIndicator(Graphics g)
        {
            // The set point is marked with a yellow edge triangle labelled "LC", and it uses the
            // same clamped placement as the min and max markers.
            RenderEdgeTriangle(g, SetPointIndicatorValue, Color.Yellow, "LC");
        }

        /// <summary>
        /// Hittests a point to see if a gauge is present (used with GaugeCanvas).
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override GaugeHitType HitTest(PointF point)
        {
            GaugeHitType retn = GaugeHitType.NoHit;
            // The selected gauge defers to the base hit test. Any other gauge is hit when the
            // point lies within the gauge circle, after the gauge square has been moved into panel
            // coordinates by adding Location.
            if (Panel.SelectedGauge == this)
                retn = base.HitTest(point);
            else
            {
                RectangleF gaugeBounds = GetGaugeRectangle();
                gaugeBounds = new RectangleF(gaugeBounds.Left + Location.X, gaugeBounds.Top + Location.Y, gaugeBounds.Width, gaugeBounds.Height);
                PointF center = new PointF((gaugeBounds.Left + gaugeBounds.Right)/2, (gaugeBounds.Top + gaugeBounds.Bottom)/2);
                float radius = (gaugeBounds.Width/2);
                if (Line.FindDistance(center, point) <= radius)
                    retn = GaugeHitType.Gauge;
            }
            return retn;
        }
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);

            RectangleF gaugeBounds = GetGaugeRectangle();
            PointF center = new PointF((gaugeBounds.Left + gaugeBounds.Right)/2, (gaugeBounds.Top + gaugeBounds.Bottom)/2);
            float radius = (gaugeBounds.Width/2);
            // This test uses e.Location directly, without adding Location as HitTest does, so the
            // click position is taken in the gauge's own coordinates.
            if (Line.FindDistance(center, e.Location) <= radius) // Insides gauge
            {
                float angle = Line.Degrees.FindAngleOfLine(center, e.Location);
                // Removing the 90 and the half opening undoes the angle mapping used for drawing.
                // With Degrees 300, a click at 270 becomes 150, the fraction is 0.5 and the value
                // is 6000 on a 0 to 12000 range. A click at 100 becomes -20, wraps to 340 and
                // clamps to Max.
                angle -= 90 + (360 - Degrees)/2;
                angle = angle%360.0f;
                while (angle < 0)
                    angle += 360;

                // The click angle is clamped to 0..1 of the sweep, so clicks in the opening give
                // Max.
                float normalizedAngle = Math.Max(Math.Min((angle)/(Degrees), 1), 0);
                double minD = Range.Min.AsSelectedUnit;
                double maxD = Range.Max.AsSelectedUnit - minD;
                double offsetNewValue = normalizedAngle*maxD + minD;

                // The clicked value is built in the currently selected unit, because minD and maxD
                // were taken with AsSelectedUnit.
                OnRangeClicked(new DimensionedQuantity(offsetNewValue, GetSelectedUnit()), new DimensionedQuantity(), Range);
            }
        }

        /// <summary>
        /// Draws the image.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // A dirty background is rebuilt before base painting, and the needle and markers are
            // drawn after it, so they appear on top.
            if (BackgroundDirty)
                RenderBackground();

            base.OnPaint(e);
            RenderNeedle(e.Graphics);

            if (PinMinMax && !Panel.PerformingNeedleSweep)
            {
                // Min and max markers are drawn fully opaque while the channel manager is logging
                // and at alpha 100 otherwise. They are hidden during a needle sweep.
                int alpha = 255;
                if (!ChannelManager.Logging)
                    alpha = 100;
                if (PinMinMax)
                {
                    if (MinValueSeen.IsSet)
                        RenderEdgeTriangle(e.Graphics, MinValueSeen, Color.FromArgb(alpha, Color.LawnGreen), "MIN");
                    if (MaxValueSeen.IsSet)
                        RenderEdgeTriangle(e.Graphics, MaxValueSeen, Color.FromArgb(alpha, Color.Red), "MAX");
                }
            }

            // The set-point marker is drawn last, so it sits above the needle and the min and max
            // markers.
            if (SetPointIndicatorEnabled)
                RenderSetPointIndicator(e.Graphics);
        }

        protected override void Assign(CLGauge gauge)
        {
            // Base state is copied first, and then the circular-only settings are copied when the
            // target is also a circular gauge.
            base.Assign(gauge);
            CLCircularGauge pt = gauge as CLCircularGauge;
            if (pt != null)
            {
                pt.Degrees = Degrees;
                pt.RingColor = RingColor;
            }
        }

        public override object Clone()
        {
            // The clone is built on the same panel, so it starts with the constructor's defaults;
            // Assign then copies this gauge's settings over them.
            CLCircularGauge retn = new CLCircularGauge(Panel);
            Assign(retn);
            return retn;
        }

    }
}
