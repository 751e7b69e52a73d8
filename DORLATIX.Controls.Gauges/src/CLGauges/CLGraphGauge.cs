/*
 * Draws a scrolling line graph of one channel's recent values across a time window set by Span,
 * with the newest values at the right edge. CalcLayout derives every rectangle from the control's
 * current Width and Height, and both RenderBackground and OnPaint call it so the cached background
 * and the live trace line up. RenderBackground paints the frame, time and value ticks, labels, an
 * optional dashed reference line and the header into BackgroundGraphics. OnPaint re-renders that
 * background when BackgroundDirty is set, lets the base class paint, then plots the trace and an
 * indicator bitmap from the channel's locked sample buffer.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Diagnostics;
using DORLATIX.Localization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class CLGraphGauge : CLGauge
    {
        /// <summary>
        /// Static, so every instance shares one bitmap; it is drawn centred on the trace's newest
        /// plotted point.
        /// </summary>
        private static readonly Bitmap IndicatorBitmap = DORLATIX.Controls.Gauges.Properties.Resources.graph_gauge_indicator;
        /// <summary>
        /// Length of history spread across GraphRect's width; one labelled tick is drawn per whole
        /// second, so 5 s gives labels 0 through 5.
        /// </summary>
        public TimeSpan Span { get; set; } = TimeSpan.FromSeconds(5);

        private struct GraphLayout
        {
            public RectangleF ContentRect;
            public float AR;
            public RectangleF GraphRect;
            public RectangleF HeaderRect;
            public RectangleF FooterRect;

            public RectangleF GaugeRect;
            internal RectangleF LeftRect;
            internal RectangleF RightRect;
        }

        public CLGraphGauge(CLGaugePanel panel) : base(panel)
        {
        }

        /// <summary>
        /// Rectangles are nested: GaugeRect is the black body, ContentRect an inset within it, and
        /// GraphRect is centred in ContentRect with LeftRect and RightRect taking the side margins,
        /// HeaderRect above and FooterRect below. Example: Width 200, Height 100 gives a 170 x 70
        /// GaugeRect at (15, 11.5).
        /// </summary>
        GraphLayout CalcLayout()
        {
            var gaugeSize = new SizeF(Width * 0.9f - 10, Height * 0.8f - 10);
            var offset = 0.15f;
            var graphscale = 0.85f;
            // Centred, then raised by 5% of its own height, leaving more space below than above;
            // in the example Y is 50 - 35 - 3.5 = 11.5.
            var gaugeRect = new RectangleF(Width / 2f - gaugeSize.Width / 2, Height / 2f - gaugeSize.Height / 2 - gaugeSize.Height * 0.05f, gaugeSize.Width, gaugeSize.Height);
            
            var contentRect = new RectangleF(gaugeRect.Left + gaugeRect.Width * 0.02f, gaugeRect.Y + gaugeRect.Height * 0.05f, gaugeRect.Width * 0.96f, gaugeRect.Height * 0.88f);
            // The graph takes the middle 85% of the content width and leaves 15% of the content
            // height free at top and bottom for the header and footer.
            var graphRect = new RectangleF(contentRect.Left + (contentRect.Width - contentRect.Width * graphscale) / 2 , contentRect.Top + contentRect.Height * offset, contentRect.Width * graphscale, contentRect.Height - contentRect.Height * (offset * 2));
            var leftRect = RectangleF.FromLTRB(contentRect.Left, graphRect.Top, graphRect.Left - graphRect.Width * 0.01f, graphRect.Bottom);
            var rightRect = RectangleF.FromLTRB(graphRect.Right + graphRect.Width * 0.01f, graphRect.Top, contentRect.Right, graphRect.Bottom);
            var headerRect = new RectangleF(leftRect.Right, contentRect.Top, rightRect.Left - leftRect.Right, graphRect.Top - contentRect.Top);

            // Starts 13.5% of the content height above its bottom and is 11.25% tall, so it sits
            // in the lower margin without touching the graph; its X equals GraphRect.Left, which
            // the time-tick maths relies on.
            var footerRect = new RectangleF(graphRect.Left, contentRect.Bottom - contentRect.Height * offset * 0.9f, graphRect.Width, contentRect.Height * (offset * 0.75f));

            return new GraphLayout()
            {
                GaugeRect = gaugeRect, ContentRect = contentRect, GraphRect = graphRect, HeaderRect = headerRect,
                FooterRect = footerRect, LeftRect = leftRect, RightRect = rightRect,
            };
        }

        public override GaugeAddType GaugeType
        {
            get
            {
                return GaugeAddType.Graph;
            }
        }

        public override AutoDivisionsInfo DivisionInfo
        {
            get
            {
                return new AutoDivisionsInfo (0, 5, 4, 15);
            }
        }

        /// <summary>
        /// The copy is bound to the same panel, and Assign is relied on to carry this gauge's
        /// settings onto it.
        /// </summary>
        public override object Clone()
        {
            var clone = new CLGraphGauge(this.Panel);
            this.Assign(clone);
            return clone;
        }

      
        protected override void RenderBackground()
        {
            // When there is no drawing surface or no Range, BackgroundDirty stays set, so OnPaint
            // tries again on the next paint.
            if (BackgroundGraphics != null && Range != null)
            {
                BackgroundDirty = false;

                BackgroundGraphics.Clear(Color.Transparent);

                var L = CalcLayout();
                var backgroundRect = L.GaugeRect;
                

                // The rubber surround extends 2.5% of the body size plus 5 px beyond it on each
                // side.
                backgroundRect.Inflate(L.GaugeRect.Width * 0.025f + 5, L.GaugeRect.Height * 0.025f + 5);
                Shadow.DrawBoxShadow(BackgroundGraphics, backgroundRect, Brushes.Black, 0);
                DrawRubberBackgroundSquare(BackgroundGraphics, backgroundRect);
             
                Shadow.DrawBoxShadow(BackgroundGraphics, L.GaugeRect, Brushes.Black, 0);
                BackgroundGraphics.FillRoundedRectangle(Brushes.Black, L.GaugeRect, 5);
                var coltag = Color.FromArgb(200, Color.White);
                var tagfont = AutoscaleFont(Panel.Font, L.FooterRect, " ", BackgroundGraphics, 0.5f, 500);

                var coltick = Color.FromArgb(150, coltag);

                // One pass per whole second, counting back from the right edge: second 0 maps to
                // GraphRect.Right and second Span to GraphRect.Left. With a 5 s Span this draws
                // six major ticks and labels.
                for (int seconds = 0; seconds <= Span.TotalSeconds; seconds++)
                {
                    // FooterRect.X is used as the left origin because it equals GraphRect.Left.
                    float vsec =  (1f - seconds / (float)Span.TotalSeconds) * L.GraphRect.Width + L.FooterRect.X;
                    // Four minor ticks at each fifth of a second; the seconds guard skips them
                    // after the last label so none land left of the graph.
                    for (int axis = 1; axis < 5 && seconds < Span.TotalSeconds;axis++)
                    {
                        float vfifth = (1 - (seconds + axis / 5f)  / (float)Span.TotalSeconds) * L.GraphRect.Width + L.FooterRect.X;
                        BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 1), vfifth, L.GraphRect.Top - L.GraphRect.Height * 0.01f, vfifth, L.GraphRect.Top + L.GraphRect.Height * 0.01f);
                        BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 1), vfifth, L.GraphRect.Bottom - L.GraphRect.Height * 0.01f, vfifth, L.GraphRect.Bottom + L.GraphRect.Height * 0.01f);
                    }
                    BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 2), vsec, L.GraphRect.Top - L.GraphRect.Height * 0.02f, vsec, L.GraphRect.Top + L.GraphRect.Height * 0.02f);
                    BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 2), vsec, L.GraphRect.Bottom - L.GraphRect.Height * 0.02f, vsec, L.GraphRect.Bottom + L.GraphRect.Height * 0.02f);

                    var tagrepr = string.Format("{0}", seconds);
                    var tagsize = BackgroundGraphics.MeasureString(tagrepr, tagfont);
                    BackgroundGraphics.DrawString(tagrepr, tagfont, Cache.GetBrush(coltick), new RectangleF(vsec - tagsize.Width / 2, L.FooterRect.Y, tagsize.Width, L.FooterRect.Height), new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center});
                }

                var ticVals = CalcTicMarks();
                var ticStrings = new StringBuilder();
                foreach (var value in ticVals) ticStrings.AppendLine(MakeTicString(value));
                // The font is fitted against all labels joined on separate lines, so one size fits
                // the whole column in LeftRect.
                var ticFont = AutoscaleFont(Panel.Font, L.LeftRect, ticStrings.ToString(), BackgroundGraphics, 0.5f, 500);
                foreach (var value in ticVals)
                {
                    string ticText = MakeTicString(value);
                    var ticSize = BackgroundGraphics.MeasureString(ticText, ticFont);
                    // Normalises to 0..1 and then inverts because screen Y grows downward; with
                    // Range 0..100 a value of 25 becomes 0.75, i.e. 75% of the way down.
                    double displayValue = (value.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit);
                    displayValue = 1 - displayValue;
                    var top = (float)displayValue * L.GraphRect.Height + L.GraphRect.Y;
                    RectangleF leftRect = new RectangleF(L.LeftRect.Left,  top - ticSize.Height / 2, L.LeftRect.Width, ticSize.Height);
                    RectangleF rightRect = new RectangleF(L.RightRect.Left, top - ticSize.Height / 2, L.RightRect.Width, ticSize.Height);
                    var align = StringAlignment.Center;
                    // A drawing failure is logged per tick so the remaining ticks are still drawn.
                    try
                    {
                        // Near alignment in LeftRect and Far alignment in RightRect put both label
                        // columns against the gauge's outer edges.
                        BackgroundGraphics.DrawString(ticText, ticFont, Cache.GetBrush(coltick), leftRect, new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = align });
                        BackgroundGraphics.DrawString(ticText, ticFont, Cache.GetBrush(coltick), rightRect, new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = align });

                        BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 2), L.GraphRect.Left - L.GraphRect.Width * 0.01f, top, L.GraphRect.Left + L.GraphRect.Width * 0.01f, top);
                        BackgroundGraphics.DrawLine(Cache.GetPen(coltick, 2), L.GraphRect.Right - L.GraphRect.Width * 0.01f, top, L.GraphRect.Right + L.GraphRect.Width * 0.01f, top);

                    }
                    catch(Exception ex)
                    {
                        Logger.Log(ex);
                    }
                }

                // The dashed line is drawn only for a valid reference inside Min..Max, so it
                // always falls within GraphRect.
                if(Range.ReferenceValue.IsValid() && Range.ReferenceValue >= Range.Min && Range.ReferenceValue <= Range.Max)
                {
                    double displayValue = (Range.ReferenceValue.AsSelectedUnit - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit);
                    displayValue = 1 - displayValue;
                    var y = (float)displayValue * L.GraphRect.Height + L.GraphRect.Y;
                    var refPen = Cache.GetPen(Color.White, 1);
                    refPen.DashPattern = new float[] { 4, 4 };
                  
                    BackgroundGraphics.DrawLine(refPen, L.GraphRect.Left, y, L.GraphRect.Right, y);
                }

                var name = Range.Name;
                // The header is split into halves: range name on the left, unit on the right, both
                // using the font fitted to the name.
                var nameRect = new RectangleF(L.HeaderRect.X, L.HeaderRect.Y, L.HeaderRect.Width / 2, L.HeaderRect.Height);
                var nameFont = AutoscaleFont(Panel.Font, nameRect, name, BackgroundGraphics, 0.5f, 50);
                BackgroundGraphics.DrawString(name, nameFont, Brushes.White, Rectangle.Round(nameRect), new StringFormat() { LineAlignment = StringAlignment.Center });

                var unitnamerect = new RectangleF((L.HeaderRect.Left + L.HeaderRect.Right) / 2, L.HeaderRect.Y, L.HeaderRect.Width / 2, L.HeaderRect.Height);

                var unit = GetSelectedUnit();
                // No unit text is drawn when GetSelectedUnit returns null.
                if(unit != null)
                {
                    var unitstring = "(" + unit.Abbreviation + ")";
                    BackgroundGraphics.DrawString(unitstring, nameFont, Brushes.White, Rectangle.Round(unitnamerect), new StringFormat() { Alignment = StringAlignment.Far });
                }

            }
        }
        /// <summary>
        /// A selected gauge defers to the base hit test; otherwise only GaugeRect, shifted by
        /// Location into panel coordinates, counts as a hit, so the surrounding frame margin does
        /// not.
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
                var gr = this.CalcLayout().GaugeRect;
                var L = new RectangleF(gr.Left + Location.X, gr.Top + Location.Y, gr.Width, gr.Height);
                if(L.Contains(point))
                {
                    hitType = GaugeHitType.Gauge;
                }
            }

            return hitType;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (BackgroundDirty) RenderBackground();
            base.OnPaint(e);

            var L = this.CalcLayout();

            if(Range != null)
            {
                RectangleF valueRect = L.GraphRect;
               
                // The trace and indicator are drawn only when the channel is available; otherwise
                // only the background appears.
                if (Range.Channel.IsAvailable())
                {
                    var fastChannel = ChannelManager.GetAvailableChannel(Range.Channel);

                    DateTime now = HighAccuracyTimer.Now;
                    // The trace ends at this point, the panel's smoothing delay before now, rather
                    // than at now.
                    DateTime buffertime = HighAccuracyTimer.Now - Panel.GaugeSmoothingDelay;
                        
                    PointF prevpt = PointF.Empty;

                    // Line thickness scales with the graph, at 0.5% of its width.
                    var linePen = Cache.GetPen(Color.FromArgb(0x20, 0xB1, 0xE7), L.GraphRect.Width * 0.005f);
                    linePen.StartCap = LineCap.Round;
                    linePen.EndCap = LineCap.Round;

                    // Despite its name this is an X position: the position of buffertime. With a
                    // 100 ms delay and a 5000 ms Span it lies 98% of the way across.
                    var refY = (float)(1 - (now - buffertime).TotalMilliseconds / (float)(Span.TotalMilliseconds)) * valueRect.Width + valueRect.X;
                    // Fallback to mid-height, replaced by the Y of the first plotted point.
                    var currentY = (valueRect.Top + valueRect.Bottom) / 2;
                    bool first = true;
                    // The buffer stays locked for the whole loop and is released in finally; a
                    // failed unlock raises an exception.
                    var buffer = fastChannel.LockSampleBuffer();
                    try
                    {
                        // Walks from newest to oldest sample, so the first plotted point is the
                        // newest.
                        for (int I = buffer.Count - 1; I >= 0; I--)
                        {
                            float currentTime = (float)(now - buffer[I].Time).TotalMilliseconds;
                            float doneTime = (float)(buffertime - buffer[I].Time).TotalMilliseconds;
                            var sample = buffer[I];
                            // Samples newer than buffertime are replaced by the buffered value at
                            // buffertime, so all of them collapse onto the refY column.
                            if (doneTime < 0)
                            {
                                sample = new Sample(fastChannel.GetBufferedValueAtTime(buffertime), buffertime);
                            }
                            // The first sample older than the window is replaced by the value at
                            // the window's left edge, and I = -1 ends the loop after this point.
                            if (currentTime > Span.TotalMilliseconds)
                            {
                                sample = new Sample(fastChannel.GetBufferedValueAtTime(now - Span), now - Span);
                                I = -1;
                            }
                            // An invalid sample clears prevpt, leaving a gap so the next valid
                            // point starts a new segment.
                            if (!sample.IsValid())
                            {
                                prevpt = PointF.Empty;
                                continue;
                            }
                            // Recomputed because the sample may have been replaced above.
                            currentTime = (float)(now - sample.Time).TotalMilliseconds;

                            float x = (1 - currentTime / (float)Span.TotalMilliseconds) * valueRect.Width + valueRect.X;
                            float y = (float)((1 - (sample.Value - Range.Min.AsSelectedUnit) / (Range.Max.AsSelectedUnit - Range.Min.AsSelectedUnit)) * valueRect.Height + valueRect.Y);
                            // Clamping pins out-of-range times and values to the graph's edges
                            // instead of drawing outside it.
                            x = Math.Min(x, valueRect.Right);
                            x = Math.Max(x, valueRect.Left);
                            y = Math.Min(y, valueRect.Bottom);
                            y = Math.Max(y, valueRect.Top);

                            if (first)
                            {
                                first = false;
                                currentY = y;
                            }

                            if (!prevpt.IsEmpty)
                            {
                                e.Graphics.DrawLine(linePen, x, y, prevpt.X, prevpt.Y);
                            }

                            prevpt = new PointF(x, y);
                        }
                    }
                    finally
                    {
                        if (!fastChannel.UnlockSampleBuffer(buffer)) throw new Exception("Failed to unlock ringbuffer!");
                    }

                    // The indicator appears only if at least one valid point was plotted.
                    if (!first)
                    {
                        e.Graphics.DrawImageUnscaled(IndicatorBitmap, (int)refY - (IndicatorBitmap.Width / 2), (int)currentY - (IndicatorBitmap.Height / 2));
                    }
                }
            }
        }
    }
}
