/*
 * Draws the target marker in three passes on the given bounds: a shadow frame shifted down and
 * right by ShadowOffset, the thick coloured frame over it, then a one-pixel border on the same
 * rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>The plain target marker: a frame TargetIndicatorWidth thick round the target cell, over its shadow.</summary>
    public class CellTargetPainter : ICellTargetPainter
    {
        private readonly BasicGrid grid;

        public CellTargetPainter(BasicGrid grid)
        {
            this.grid = grid;
        }

        public void Paint(Graphics graphics, Rectangle bounds)
        {
            var target = grid.Appearance.CellTarget;
            Rectangle shadow = bounds;
            // Both axes move by the same offset, so a positive value places the shadow down and to
            // the right.
            shadow.Offset(target.ShadowOffset, target.ShadowOffset);
            graphics.DrawRectangle(Cache.GetPen(target.ShadowColor, target.TargetIndicatorWidth, DashStyle.Solid), shadow);
            graphics.DrawRectangle(Cache.GetPen(target.Color, target.TargetIndicatorWidth, DashStyle.Solid), bounds);
            // Drawn last so the thin border stays visible on top of the wide frame.
            graphics.DrawRectangle(Cache.GetPen(target.BorderColor, 1, DashStyle.Solid), bounds);
        }
    }
}
