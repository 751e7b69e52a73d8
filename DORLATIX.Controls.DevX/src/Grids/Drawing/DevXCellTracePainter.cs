/*
 * Draws the cell-trace overlay for DevExpress-based grids. The base painter decides when each
 * override runs, and each override passes the trace point on with colors, sizes and shadow
 * settings. These come from appearance.CellTracing, or from appearance.LoadControlCellTracing for
 * the load-control header indicators. Points, the live marker and header indicators are drawn by
 * base-class helpers. Only the connecting line is drawn here directly, with a pen taken from
 * Cache.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace DORLATIX.Controls.DevX.Grids.Drawing
{
    public class DevXCellTracePainter : BaseCellTracePainter
    {
        #region Member variables

        /// <summary>
        /// Taken from the grid once, in the constructor.
        /// </summary>
        private UserLookAndFeel lookAndFeel;
        /// <summary>
        /// Reused rectangle for the live indicator. PaintLivePoint sets all four fields before each
        /// use, so nothing carries over from an earlier call.
        /// </summary>
        private Rectangle liveBounds;

        #endregion

        #region Constructors

        public DevXCellTracePainter(BasicGrid grid)
            : base(grid)
        {
            // The grid must be a BasicDevXGrid. For any other BasicGrid the as-cast yields null
            // and reading LookAndFeel throws NullReferenceException.
            lookAndFeel = (grid as BasicDevXGrid).LookAndFeel;
        }

        #endregion

        #region Implemenetation

        /// <summary>
        /// Resolves a system color such as SystemColors.Control through the skin's own palette; any
        /// other color is returned unchanged.
        /// </summary>
        private Color MapSystemColor(DevExpress.Skins.Skin skin, Color color)
        {
            if (color.IsSystemColor)
            {
                return skin.GetSystemColor(color);
            }
            return color;
        }

        protected override void PaintPoint(Graphics graphics, CellTracePoint point)
        {
            // The point's own opacity is passed with the trace color, so each dot can fade
            // independently while diameter, border and shadow stay fixed.
            base.PaintPoint(graphics, point.Location, appearance.CellTracing.DotDiameter, appearance.CellTracing.Color, point.Opacity, appearance.CellTracing.BorderColor, appearance.CellTracing.ShadowOffset, appearance.CellTracing.ShadowColor);
        }

        protected override void PaintLine(Graphics graphics, CellTracePoint point, CellTracePoint point2)
        {
            // The segment takes the opacity of its first point only, so a fading trace steps down
            // segment by segment; the pen is always one pixel wide and solid.
            Color outside = Color.FromArgb(point.Opacity, appearance.CellTracing.LineColor);
            Pen pen = Cache.GetPen(outside, 1.0f, DashStyle.Solid);
            graphics.DrawLine(pen, point.Location, point2.Location);
        }

        protected override void PaintLivePoint(Graphics graphics, CellTracePoint point)
        {
            // Centers the box on the point using integer division. A 7x7 size at (100, 50) gives
            // X=97 and Y=47, with 7 wide and 7 high, so the box spans 97 to 104.
            liveBounds.X = point.Location.X - appearance.CellTracing.LiveIndicatorSize.Width / 2;
            liveBounds.Y = point.Location.Y - appearance.CellTracing.LiveIndicatorSize.Height / 2;
            liveBounds.Width = appearance.CellTracing.LiveIndicatorSize.Width;
            liveBounds.Height = appearance.CellTracing.LiveIndicatorSize.Height;
            base.PaintLiveIndicator(graphics, liveBounds, appearance.CellTracing.Color, appearance.CellTracing.BorderColor, appearance.CellTracing.ShadowOffset, appearance.CellTracing.ShadowColor);
        }

        protected override void PaintHorizontalIndicator(Graphics graphics, CellTracePoint point)
        {
            // The base helper uses the point and the current clip rectangle to find where the
            // marker sits on the horizontal header and which way it faces.
            HeaderIndicatorInfo indicatorInfo = GetHorizontalIndicatorInfo(graphics.ClipBounds, point.Location, appearance.CellTracing.IndicatorSize);
            PaintHeaderIndicator(graphics, indicatorInfo.Location, indicatorInfo.Orientation,
                appearance.CellTracing.Color, appearance.CellTracing.BorderColor,
              appearance.CellTracing.IndicatorSize, appearance.CellTracing.ShadowOffset, appearance.CellTracing.ShadowColor);
        }

        protected override void PaintVerticalIndicator(Graphics graphics, CellTracePoint point)
        {
            // Same as the horizontal case, but the base helper places the marker along the
            // vertical header.
            HeaderIndicatorInfo indicatorInfo = GetVerticalIndicatorInfo(graphics.ClipBounds, point.Location, appearance.CellTracing.IndicatorSize);
            PaintHeaderIndicator(graphics, indicatorInfo.Location, indicatorInfo.Orientation,
            appearance.CellTracing.Color, appearance.CellTracing.BorderColor,
              appearance.CellTracing.IndicatorSize, appearance.CellTracing.ShadowOffset, appearance.CellTracing.ShadowColor);
        }

        protected override void PaintHorizontalLoadControlIndicator(Graphics graphics, CellTracePoint point)
        {
            // Placement is computed with the CellTracing indicator size, while the drawn marker
            // takes its colors, size and shadow from LoadControlCellTracing.
            HeaderIndicatorInfo indicatorInfo = GetHorizontalLoadControlIndicatorInfo(graphics.ClipBounds, point.Location, appearance.CellTracing.IndicatorSize);
            PaintHeaderIndicator(graphics, indicatorInfo.Location, indicatorInfo.Orientation,
            appearance.LoadControlCellTracing.Color, appearance.LoadControlCellTracing.BorderColor,
            appearance.LoadControlCellTracing.IndicatorSize, appearance.LoadControlCellTracing.ShadowOffset, appearance.LoadControlCellTracing.ShadowColor);
        }

        protected override void PaintVerticalLoadControlIndicator(Graphics graphics, CellTracePoint point)
        {
            HeaderIndicatorInfo indicatorInfo = GetVerticalLoadControlIndicatorInfo(graphics.ClipBounds, point.Location, appearance.CellTracing.IndicatorSize);
            PaintHeaderIndicator(graphics, indicatorInfo.Location, indicatorInfo.Orientation,
            appearance.LoadControlCellTracing.Color, appearance.LoadControlCellTracing.BorderColor,
            appearance.LoadControlCellTracing.IndicatorSize, appearance.LoadControlCellTracing.ShadowOffset, appearance.LoadControlCellTracing.ShadowColor);
        }

        #endregion
    }
}
