/*
 * Paints a grid by walking every cell in the grid's cell collection and handing each one whose
 * bounds touch the view rectangle to the derived painter's OnPaintCell. Paint stores the Graphics
 * first, because the protected helpers (text, filled rectangles, selection shadow) draw on that
 * stored object and are meant to be called from inside OnPaintBackground and OnPaintCell. The
 * background is painted before the clip is set, so it is not limited to the view; cells are
 * clipped to it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DORLATIX.Controls.Grids.Appearances;
using DORLATIX.Controls.Grids.Cells;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>
    /// Walks the grid's visible cells and hands each to OnPaintCell with its screen bounds, text,
    /// state and value colour; derived painters decide the look.
    /// </summary>
    public abstract class BaseGridPainter<TGrid> : IGridPainter where TGrid : BasicGrid
    {
        protected TGrid grid;
        protected GridCells cells;
        protected GridAppearance appearance;
        protected Graphics graphics;

        protected BaseGridPainter(TGrid grid, GridCells cells)
        {
            this.grid = grid;
            this.cells = cells;
            // The Appearance object is read once here and used for every later Paint.
            appearance = grid.Appearance;
        }

        public void Paint(Graphics graphics)
        {
            AssignGraphics(graphics);
            OnPaintBackground(graphics);
            Rectangle view = grid.ViewRectangle;
            graphics.SetClip(view);
            foreach (Cell cell in cells.All())
            {
                Rectangle bounds = grid.GetCellBounds(cell.ColumnIndex, cell.RowIndex);
                if (!bounds.IntersectsWith(view))
                    continue;
                // A missing neighbour at the last column or row yields null from GetCell and so
                // counts as not selected.
                var selections = new CellSelectionInfo
                {
                    RightSelected = cells.GetCell(cell.ColumnIndex + 1, cell.RowIndex)?.State.Selected == true,
                    BottomSelected = cells.GetCell(cell.ColumnIndex, cell.RowIndex + 1)?.State.Selected == true,
                };
                // With value colouring switched off in the appearance, derived painters receive
                // null instead of the cell's colouring data.
                OnPaintCell(cell.Kind, cells.GetText(cell), bounds, cell.State, cell.ColumnIndex, cell.RowIndex,
                    appearance.ValueColoring.Enabled ? cell.ValueColoring : null, selections);
            }
            graphics.ResetClip();
        }

        protected virtual void AssignGraphics(Graphics graphics)
        {
            this.graphics = graphics;
        }

        protected abstract void OnPaintBackground(Graphics graphics);

        protected abstract void OnPaintCell(CellKind kind, string text, Rectangle bounds, CellState state, int columnIndex, int rowIndex, ValueColoringData coloringData, CellSelectionInfo selections);

        protected void PaintCellText(string text, Rectangle bounds, ContentAlignment alignment, Color color, Font font)
        {
            using (var format = new StringFormat())
            {
                int a = (int)alignment;
                // ContentAlignment holds 3 bits per row: Top (1,2,4), Middle (16,32,64), Bottom (256,512,1024).
                format.Alignment = (a & 0x111) != 0 ? StringAlignment.Near : (a & 0x222) != 0 ? StringAlignment.Center : StringAlignment.Far;
                // The row follows from the magnitude: under 16 is Top, under 256 is Middle, the
                // rest Bottom; 64 gives Center.
                format.LineAlignment = a < 0x10 ? StringAlignment.Near : a < 0x100 ? StringAlignment.Center : StringAlignment.Far;
                graphics.DrawString(text, font, Cache.GetBrush(color), bounds, format);
            }
        }

        protected void FillRectangle(Rectangle bounds, Color color, Color color2, LinearGradientMode mode, int opacity)
        {
            // LinearGradientBrush rejects an empty rectangle, so zero-sized bounds, like a missing
            // or identical second colour, take the solid path.
            if (color2.IsEmpty || color2 == color || bounds.Width <= 0 || bounds.Height <= 0)
            {
                // Opacity becomes the alpha of both colours and must lie in 0 to 255.
                graphics.FillRectangle(Cache.GetBrush(Color.FromArgb(opacity, color)), bounds);
                return;
            }
            using (var brush = new LinearGradientBrush(bounds, Color.FromArgb(opacity, color), Color.FromArgb(opacity, color2), mode))
                graphics.FillRectangle(brush, bounds);
        }

        /// <summary>The shadow a raised selected cell casts where no selected neighbour covers it.</summary>
        protected void PaintSelectedCellShadow(Rectangle bounds, CellSelectionInfo selections)
        {
            Brush shadow = Cache.GetBrush(Color.FromArgb(appearance.Selections.ShadowOpacity, appearance.Selections.ShadowColor));
            int lift = appearance.Selections.PopupHeight;
            if (!selections.RightSelected)
                graphics.FillRectangle(shadow, bounds.Right - lift, bounds.Y, lift, bounds.Height);
            if (!selections.BottomSelected)
                graphics.FillRectangle(shadow, bounds.X, bounds.Bottom - lift, bounds.Width - lift, lift);
        }
    }
}
