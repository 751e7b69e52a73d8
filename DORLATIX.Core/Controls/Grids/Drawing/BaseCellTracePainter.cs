/*
 * Draws a cell trace onto a Graphics. Paint walks the points in order, joining each to the one
 * before with a line and dotting it, then marks the last point as the live one and adds its header
 * indicators as CellTracing allows. PaintLoadControl draws only one set point's indicators, under
 * LoadControlCellTracing. Derived painters supply the seven abstract shapes, building them from
 * the protected helpers: a shadowed dot, a ring for the live point, and triangles whose tip
 * positions come from the Get*IndicatorInfo methods.
 */
using System.Collections.Generic;
using System.Drawing;
using DORLATIX.Controls.Grids.Appearances;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>
    /// Walks a cell trace (lines between points, dots, the newest point as the live marker with
    /// its header indicators) and offers the shapes derived painters draw it with.
    /// </summary>
    public abstract class BaseCellTracePainter : ICellTracePainter
    {
        protected BasicGrid grid;
        protected GridAppearance appearance;

        protected BaseCellTracePainter(BasicGrid grid)
        {
            this.grid = grid;
            // The Appearance object is captured once here, so a later replacement of
            // grid.Appearance is not seen by this painter.
            appearance = grid.Appearance;
        }

        public void Paint(Graphics graphics, IList<CellTracePoint> trace)
        {
            // Lines start at i = 1, so a one-point trace gets only a dot and no line.
            for (int i = 0; i < trace.Count; i++)
            {
                if (appearance.CellTracing.ShowLine && i > 0)
                    PaintLine(graphics, trace[i - 1], trace[i]);
                if (appearance.CellTracing.ShowDots)
                    PaintPoint(graphics, trace[i]);
            }
            // An empty trace draws nothing in the loop and returns here, before trace[Count - 1]
            // could index -1.
            if (trace.Count == 0)
                return;
            CellTracePoint live = trace[trace.Count - 1];
            PaintLivePoint(graphics, live);
            // ShowIndicator gates both axes; ShowXIndicator or ShowYIndicator alone draws nothing
            // without it.
            if (appearance.CellTracing.ShowIndicator)
            {
                if (appearance.CellTracing.ShowXIndicator)
                    PaintHorizontalIndicator(graphics, live);
                if (appearance.CellTracing.ShowYIndicator)
                    PaintVerticalIndicator(graphics, live);
            }
        }

        /// <summary>The load control's set point: its indicators on the axes LoadControlCellTracing shows.</summary>
        public void PaintLoadControl(Graphics graphics, CellTracePoint point)
        {
            // As in Paint, ShowIndicator must be set before either axis flag has any effect.
            if (!appearance.LoadControlCellTracing.ShowIndicator)
                return;
            if (appearance.LoadControlCellTracing.ShowXIndicator)
                PaintHorizontalLoadControlIndicator(graphics, point);
            if (appearance.LoadControlCellTracing.ShowYIndicator)
                PaintVerticalLoadControlIndicator(graphics, point);
        }

        protected abstract void PaintPoint(Graphics graphics, CellTracePoint point);
        protected abstract void PaintLine(Graphics graphics, CellTracePoint point, CellTracePoint point2);
        protected abstract void PaintLivePoint(Graphics graphics, CellTracePoint point);
        protected abstract void PaintHorizontalIndicator(Graphics graphics, CellTracePoint point);
        protected abstract void PaintVerticalIndicator(Graphics graphics, CellTracePoint point);
        protected abstract void PaintHorizontalLoadControlIndicator(Graphics graphics, CellTracePoint point);
        protected abstract void PaintVerticalLoadControlIndicator(Graphics graphics, CellTracePoint point);

        protected void PaintPoint(Graphics graphics, Point location, int diameter, Color color, int opacity, Color borderColor, int shadowOffset, Color shadowColor)
        {
            // Centres the dot on location; e.g. location (100, 40) and diameter 9 give 9 / 2 = 4,
            // so the box is (96, 36, 9, 9).
            var dot = new Rectangle(location.X - diameter / 2, location.Y - diameter / 2, diameter, diameter);
            // The shadow is filled first so the dot covers it; opacity replaces the alpha of all
            // three colours.
            graphics.FillEllipse(Cache.GetBrush(Color.FromArgb(opacity, shadowColor)), dot.X + shadowOffset, dot.Y + shadowOffset, diameter, diameter);
            graphics.FillEllipse(Cache.GetBrush(Color.FromArgb(opacity, color)), dot);
            graphics.DrawEllipse(Cache.GetPen(Color.FromArgb(opacity, borderColor), 1, System.Drawing.Drawing2D.DashStyle.Solid), dot);
        }

        protected void PaintLiveIndicator(Graphics graphics, Rectangle bounds, Color color, Color borderColor, int shadowOffset, Color shadowColor)
        {
            // The coloured ring uses LiveIndicatorWidth, and the 1-pixel border is drawn over it
            // last.
            float width = appearance.CellTracing.LiveIndicatorWidth;
            Rectangle shadow = bounds;
            shadow.Offset(shadowOffset, shadowOffset);
            graphics.DrawEllipse(Cache.GetPen(shadowColor, width, System.Drawing.Drawing2D.DashStyle.Solid), shadow);
            graphics.DrawEllipse(Cache.GetPen(color, width, System.Drawing.Drawing2D.DashStyle.Solid), bounds);
            graphics.DrawEllipse(Cache.GetPen(borderColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), bounds);
        }

        /// <summary>On the X axis row (top of the view), pointing down at the point's column.</summary>
        protected HeaderIndicatorInfo GetHorizontalIndicatorInfo(RectangleF clip, Point location, Size size)
        {
            // The tip sits size.Height below the clip's top, so a Down triangle of that height has
            // its base on the top edge; e.g. clip.Top 0 and size (10, 8) put the tip at y 8.
            return new HeaderIndicatorInfo { Location = new Point(location.X, (int)clip.Top + size.Height), Orientation = IndicatorOrientation.Down };
        }

        /// <summary>On the Y axis column (left of the view), pointing right at the point's row.</summary>
        protected HeaderIndicatorInfo GetVerticalIndicatorInfo(RectangleF clip, Point location, Size size)
        {
            // size.Height, not Width, is the offset here too, because a Right triangle reaches h
            // to the left of its tip.
            return new HeaderIndicatorInfo { Location = new Point((int)clip.Left + size.Height, location.Y), Orientation = IndicatorOrientation.Right };
        }

        /// <summary>The load control's indicators sit on the opposite edges: bottom, pointing up.</summary>
        protected HeaderIndicatorInfo GetHorizontalLoadControlIndicatorInfo(RectangleF clip, Point location, Size size)
        {
            // Tip size.Height above the bottom edge, so the Up triangle's base lies on that edge.
            return new HeaderIndicatorInfo { Location = new Point(location.X, (int)clip.Bottom - size.Height), Orientation = IndicatorOrientation.Up };
        }

        /// <summary>Right edge, pointing left.</summary>
        protected HeaderIndicatorInfo GetVerticalLoadControlIndicatorInfo(RectangleF clip, Point location, Size size)
        {
            // The Left triangle reaches h to the right of its tip, so its base lies on the right
            // edge.
            return new HeaderIndicatorInfo { Location = new Point((int)clip.Right - size.Height, location.Y), Orientation = IndicatorOrientation.Left };
        }

        /// <summary>A triangle Size.Width wide and Size.Height long whose tip is at location.</summary>
        protected void PaintHeaderIndicator(Graphics graphics, Point location, IndicatorOrientation orientation, Color color, Color borderColor, Size size, int shadowOffset, Color shadowColor)
        {
            // w is half the width by integer division; e.g. size (11, 8) gives w 5 and a base 10
            // pixels wide.
            int w = size.Width / 2, h = size.Height;
            Point[] triangle;
            switch (orientation)
            {
                case IndicatorOrientation.Down: triangle = new[] { location, new Point(location.X - w, location.Y - h), new Point(location.X + w, location.Y - h) }; break;
                case IndicatorOrientation.Up: triangle = new[] { location, new Point(location.X - w, location.Y + h), new Point(location.X + w, location.Y + h) }; break;
                case IndicatorOrientation.Right: triangle = new[] { location, new Point(location.X - h, location.Y - w), new Point(location.X - h, location.Y + w) }; break;
                // Any orientation other than Down, Up or Right is drawn pointing left.
                default: triangle = new[] { location, new Point(location.X + h, location.Y - w), new Point(location.X + h, location.Y + w) }; break;
            }
            // The shadow is the same triangle moved by shadowOffset on both axes, filled before
            // the triangle so it shows only past its edges.
            Point[] shadow = System.Array.ConvertAll(triangle, p => new Point(p.X + shadowOffset, p.Y + shadowOffset));
            graphics.FillPolygon(Cache.GetBrush(shadowColor), shadow);
            graphics.FillPolygon(Cache.GetBrush(color), triangle);
            graphics.DrawPolygon(Cache.GetPen(borderColor, 1, System.Drawing.Drawing2D.DashStyle.Solid), triangle);
        }
    }
}
