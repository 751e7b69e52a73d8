/*
 * Shows a gauge value as a filled pie wedge whose sweep is proportional to where the value lies
 * between the range minimum and maximum, rotated by OffsetDegrees and surrounded by a circular
 * outline. Changing Value marks the drawing dirty and invalidates; OnPaint redraws the background
 * only while dirty, and OnGraphicsReset also sets dirty. The range comes from a private one-entry
 * array set to 0 to 100 in the constructor, with an initial value of 20.
 */
using DORLATIX.Channels;
using static DORLATIX.Utils.Line;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class PieGauge : CLGauge
    {
        public float OffsetDegrees
        {
            get;
            set;
        }

        private DimensionedQuantity _Value;
        /// <summary>
        /// Render reads only element 0.
        /// </summary>
        private DisplayRange[] _Ranges = new DisplayRange[1];
        private bool dirty = true;

        public PieGauge(CLGaugePanel panel)
            : base(panel)
        {
            _Ranges[0] = new DisplayRange("Default", new DimensionedQuantity(0, null),
                new DimensionedQuantity(100, null), 0, null);
            _Value = new DimensionedQuantity(20, null);
        }

        public override DimensionedQuantity Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // A repaint is requested only when the new value differs from the current one.
                if (_Value != value)
                {
                    _Value = value;
                    dirty = true;
                    Invalidate();
                }
            }
        }

        public override GaugeAddType GaugeType
        {
            get
            {
                return GaugeAddType.Pie;
            }
        }

        public override void OnGraphicsReset()
        {
            dirty = true;
            base.OnGraphicsReset();
        }

        /// <summary>
        /// Does nothing until BackgroundGraphics exists, and leaves dirty set in that case.
        /// </summary>
        private void Render()
        {
            if (BackgroundGraphics != null)
            {
                dirty = false;
                BackgroundGraphics.Clear(Color.Transparent);
                BackgroundGraphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Half the smaller side, less a 4-pixel margin, gives a circle centred in the
                // control.
                float rad = (float)System.Math.Min(Width - 4, Height - 4) / 2;
                RectangleF bounds = new RectangleF(Width / 2f - rad, Height / 2f - rad, rad * 2, rad * 2);
                DisplayRange range = _Ranges[0];
                // A value of 20 in a 0 to 100 range gives 0.2, a 72 degree wedge.
                float norm = (float)((_Value - range.Min) / (range.Max - range.Min)).Value;
                float sweep = 0;
                float startDegs = 0;
                // Clamping to 0.001..1 keeps a wedge of at least 0.36 degrees and stops it
                // wrapping past a full circle.
                if (norm < 0.001f)
                {
                    norm = 0.001f;
                }

                if (norm > 1)
                {
                    norm = 1;
                }

                sweep = 360 * norm;
                float endDegs = 360 * norm;
                // GDI+ measures angles clockwise from the positive x-axis. An offset of -90 with
                // norm 0.2 gives a start of -90, wrapped to 270, and an end of -18, wrapped to
                // 342.
                startDegs += OffsetDegrees;
                endDegs += OffsetDegrees;
                if (startDegs < 0)
                {
                    startDegs = 360 + startDegs;
                }

                startDegs %= 360;
                if (endDegs < 0)
                {
                    endDegs = 360 + endDegs;
                }

                using (GraphicsPath path = new GraphicsPath())
                {
                    PointF center = new PointF((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
                    path.AddArc(bounds, startDegs, sweep);
                    // Lines from the arc's end to the centre and back to its start close the
                    // wedge; both points use the same angles and radius as the arc.
                    PointF startpoint = Degrees.FindPointAtAngle(center, startDegs, rad);
                    PointF endpoint = Degrees.FindPointAtAngle(center, endDegs, rad);
                    path.AddLine(endpoint, center);
                    path.AddLine(center, startpoint);
                    BackgroundGraphics.FillPath(Cache.GetBrush(PrimaryColor), path);
                }

                // The 2-pixel outline sits one pixel outside the wedge's circle.
                bounds.Inflate(1, 1);
                BackgroundGraphics.DrawEllipse(Cache.GetPen(PrimaryColor, 2, DashStyle.Solid), bounds);
            }
        }

        protected override void RenderBackground()
        {
            if (BackgroundGraphics != null)
            {
                ClearBackground();
                Render();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Skipping the render when nothing changed avoids redrawing the wedge on every paint.
            if (dirty)
            {
                RenderBackground();
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Copies OffsetDegrees on top of what the base class copies.
        /// </summary>
        protected override void Assign(CLGauge to)
        {
            base.Assign(to);
            var ng = to as PieGauge;
            if (ng != null)
            {
                ng.OffsetDegrees = OffsetDegrees;
            }
        }

        /// <summary>
        /// The copy shares this gauge's panel and takes its settings through Assign.
        /// </summary>
        public override object Clone()
        {
            PieGauge _out = new PieGauge(Panel);
            Assign(_out);
            return _out;
        }
    }
}
