/*
 * Paints the grid background and each data or header cell using DevExpress skin colors, through
 * overrides that the base grid painter calls while painting. A GraphicsCache, the skins and
 * several solid brushes are created lazily on first use and then reused across paints. Opacity
 * values read at that moment are therefore fixed into the brushes until Dispose releases them and
 * sets the fields back to null. Every paint path returns without drawing while
 * grid.PaintingSuspended is true. A data cell is drawn in layers: base fill, selection shadow,
 * value coloring, selection or highlight fill, text with change markers, a read-only overlay, then
 * the border.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Appearances;
using DORLATIX.Controls.Grids.Cells;
using DORLATIX.Controls.Grids.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DORLATIX.Controls.DevX.Grids.Drawing
{
    public class DevXGridPainter : BaseGridPainter<BasicDevXGrid>, IDisposable
    {
        #region Member variables

        /// <summary>
        /// Built from the graphics assigned at the time of the first cell paint; later cell paints
        /// reuse it until Dispose.
        /// </summary>
        private GraphicsCache cache;
        private UserLookAndFeel lookAndFeel;
        private DevExpress.Skins.Skin backgroundSkin;
        private SolidBrush backgroundBrush;
        private DevExpress.Skins.Skin cellSkin;
        private SolidBrush cellBaseBrush;
        private SolidBrush cellHighlightedBrush;
        private SolidBrush hideSelectedBrush;
        /// <summary>
        /// Black at alpha 75, used for cell and header outlines.
        /// </summary>
        private Color borderColor = Color.FromArgb(75, Color.Black);
        /// <summary>
        /// Black at alpha 25, laid over headers in the pressed state.
        /// </summary>
        private Color pressedHeaderColor = Color.FromArgb(25, Color.Black);

        #endregion

        #region Constructors

        public DevXGridPainter(BasicDevXGrid grid, GridCells cells) :
          base(grid, cells)
        {
        }

        #endregion

        #region Implementation

        protected override void AssignGraphics(Graphics graphics)
        {
            base.AssignGraphics(graphics);
            // Refreshed on every graphics assignment. Skins already fetched are not looked up
            // again, so they keep the look-and-feel seen first.
            lookAndFeel = grid.LookAndFeel;
        }

        private Color MapSystemColor(DevExpress.Skins.Skin skin, Color color)
        {
            if (color.IsSystemColor)
            {
                return skin.GetSystemColor(color);
            }
            return color;
        }

        protected override void OnPaintBackground(Graphics graphics)
        {
            if (!grid.PaintingSuspended)
            {
                if (backgroundSkin == null)
                {
                    // Fetched once and then reused until the painter is discarded, because Dispose
                    // does not reset it.
                    backgroundSkin = DevExpress.Skins.CommonSkins.GetSkin(lookAndFeel);
                }

                if (backgroundBrush == null)
                {
                    // Skin-mapped Control color, fixed into the brush at creation.
                    backgroundBrush = new SolidBrush(MapSystemColor(backgroundSkin, SystemColors.Control));
                }

                // Fills only the clip rectangle, so a partial repaint touches just the invalidated
                // area.
                graphics.FillRectangle(backgroundBrush, graphics.ClipBounds);
            }
        }

        protected override void OnPaintCell(CellKind kind, string text, Rectangle bounds, CellState state, int columnIndex, int rowIndex, ValueColoringData coloringData, CellSelectionInfo selections)
        {
            if (!grid.PaintingSuspended)
            {
                try
                {
                    // Cell kinds other than DataCell and Header are ignored and draw nothing.
                    switch (kind)
                    {
                        case CellKind.DataCell:
                            PaintDataCell(text, bounds, state, columnIndex, rowIndex, coloringData, selections);
                            break;
                        case CellKind.Header:
                            PaintHeaderCell(text, bounds, state, columnIndex, rowIndex, coloringData, selections);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Fills, outlines and labels one header cell. Its color and a corner marker reflect the
        /// cell's change state.
        /// </summary>
        private void PaintHeaderCell(string text, Rectangle bounds, CellState state, int columnIndex, int rowIndex, ValueColoringData coloringData, CellSelectionInfo selections)
        {
            if (!grid.PaintingSuspended)
            {
                if (cache == null)
                {
                    cache = new GraphicsCache(graphics);
                }

                HeaderObjectInfoArgs hArgs = new HeaderObjectInfoArgs();
                hArgs.Cache = cache;
                hArgs.Bounds = bounds;

                // Hover outranks Pressed, and a highlighted header is treated as pressed. For
                // example, a header that is both hovered and highlighted ends up Hot, not Pressed.
                if (state.Hover)
                {
                    hArgs.State = DevExpress.Utils.Drawing.ObjectState.Hot;
                }
                else if (state.Pressed)
                {
                    hArgs.State = DevExpress.Utils.Drawing.ObjectState.Pressed;
                }
                else if (state.Highlighted)
                {
                    hArgs.State = DevExpress.Utils.Drawing.ObjectState.Pressed;
                }
                else
                {
                    hArgs.State = DevExpress.Utils.Drawing.ObjectState.Normal;
                }

                if (hArgs.State == DevExpress.Utils.Drawing.ObjectState.Pressed)
                {
                    // The translucent dark fill makes pressed and highlighted headers look sunken.
                    SolidBrush pressedHeaderBrush = cache.GetSolidBrush(pressedHeaderColor);
                    graphics.FillRectangle(pressedHeaderBrush, bounds);
                }

                if (state.Selected)
                {
                    // Reads cellSkin, which PaintDataCell assigns when it first paints a data
                    // cell.
                    Color backColor = Color.FromArgb(appearance.Selections.Opacity, MapSystemColor(cellSkin.CommonSkin, cellSkin.CommonSkin.Colors[DevExpress.Skins.CommonColors.Highlight]));
                    graphics.FillRectangle(cache.GetSolidBrush(backColor), bounds);
                    // Insets the orange frame by 2 px on the top and left and 3 px on the right
                    // and bottom. A 100x20 header at (0,0) gets a frame at (2,2) that is 95x15, so
                    // DrawRectangle's extra pixel still ends inside the cell.
                    Rectangle borderBounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 5, bounds.Height - 5);
                    // This local hides the borderColor field only inside this block. The outline
                    // drawn at the end of the method uses the field.
                    Color borderColor = Color.Orange;
                    graphics.DrawRectangle(cache.GetPen(borderColor), borderBounds);
                }

                var skin = DevExpress.Skins.GridSkins.GetSkin(lookAndFeel);
                Color foreColor = Color.Black;

                // Unchanged headers use the skin's header text color. Controller changes use green
                // and user changes use red, and any other value keeps black.
                switch (state.Change)
                {
                    case ChangeState.OK:
                        foreColor = MapSystemColor(skin, skin[GridSkins.SkinHeader].Color.ForeColor);
                        break;
                    case ChangeState.ChangedByController:
                        foreColor = Color.LawnGreen;
                        break;
                    case ChangeState.ChangedByUser:
                        foreColor = Color.Red;
                        break;
                }

                PaintCellText(text, bounds, this.grid.TextAlign, foreColor, this.appearance.HeaderCells.Font);

                if (state.Change != ChangeState.OK)
                {
                    const float changeFontSize = 0.75f;
                    string changeText = string.Empty;
                    ContentAlignment changeAlignment = ContentAlignment.MiddleCenter;

                    if (state.Change == ChangeState.ChangedByController)
                    {
                        changeText = "+";
                        changeAlignment = ContentAlignment.TopRight;
                    }
                    else if (state.Change == ChangeState.ChangedByUser)
                    {
                        changeText = "- ";
                        changeAlignment = ContentAlignment.TopRight;
                    }

                    // The marker font is the header font at 75 % size and bold; for example, a 12
                    // pt header font gives a 9 pt marker.
                    Font changeFont = Cache.GetFont(appearance.HeaderCells.Font.FontFamily, appearance.HeaderCells.Font.Size * changeFontSize, FontStyle.Bold);
                    PaintCellText(changeText, bounds, changeAlignment, foreColor, changeFont);
                }

                graphics.DrawRectangle(cache.GetPen(borderColor), bounds);
            }
        }

        /// <summary>
        /// Paints a data cell in layers. The layers are the skin row background, the selection
        /// shadow, the value-coloring gradient, the selection or highlight fill, text and change
        /// marker, the read-only overlay, and the border.
        /// </summary>
        private void PaintDataCell(string text, Rectangle bounds, CellState state, int columnIndex, int rowIndex, ValueColoringData coloringData, CellSelectionInfo selections)
        {
            if (!grid.PaintingSuspended)
            {
                if (cache == null)
                {
                    cache = new GraphicsCache(graphics);
                }

                if (cellSkin == null)
                {
                    cellSkin = GridSkins.GetSkin(lookAndFeel);
                }

                if (cellBaseBrush == null)
                {
                    // The opacity at first use is fixed into this brush; later changes to
                    // appearance.Cells.Opacity only take effect after Dispose clears it.
                    Color backColor = Color.FromArgb(appearance.Cells.Opacity, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.BackColor));
                    cellBaseBrush = new SolidBrush(backColor);
                }

                graphics.FillRectangle(cellBaseBrush, bounds);

                if (state.Selected)
                {
                    PaintSelectedCellShadow(bounds, selections);
                    // After the shadow is drawn, everything else moves up and left by PopupHeight,
                    // so the cell appears lifted. A PopupHeight of 3 moves bounds from (10,20) to
                    // (7,17).
                    bounds.Offset(appearance.Selections.PopupHeight * -1, appearance.Selections.PopupHeight * -1);
                }

                if (coloringData != null)
                {
					// Vertical gradient between the two value colors, drawn over the base fill
					// with the coloring's own opacity.
					FillRectangle(bounds, coloringData.Color, coloringData.Color2, LinearGradientMode.Vertical, coloringData.Opacity);
                }

                // A controller change gets a "+" marker and a user change gets "- " in the
                // top-right corner. Otherwise the marker text is empty.
                string changeText = string.Empty;
                ContentAlignment changeAlignment = ContentAlignment.MiddleCenter;

                if (state.Change == ChangeState.ChangedByController)
                {
                    changeText = "+";
                    changeAlignment = ContentAlignment.TopRight;
                }
                else if (state.Change == ChangeState.ChangedByUser)
                {
                    changeText = "- ";
                    changeAlignment = ContentAlignment.TopRight;
                }

                // Since && binds tighter than ||, this reads as (Highlighted and highlighting
                // enabled) or Selected, and selection is checked first inside.
                if (state.Highlighted && appearance.Highlighting.Enabled || state.Selected)
                {
                    if (state.Selected)
                    {
                        var highlight = MapSystemColor(cellSkin.CommonSkin, cellSkin.CommonSkin.Colors[CommonColors.Highlight]);

                        if (cellHighlightedBrush == null)
                        {
                            cellHighlightedBrush = new SolidBrush(Color.FromArgb(appearance.Selections.Opacity, highlight));
                        }

                        Brush fillBrush = cellHighlightedBrush;
                        Color textColor = MapSystemColor(cellSkin.CommonSkin, cellSkin.CommonSkin.Colors[CommonColors.HighlightText]);

                        // Without focus in the grid or its parents, the selection fill uses a
                        // fixed alpha of 200 and the text is faded to alpha 150. Both are taken
                        // from the cache instead of the stored brush.
                        if (grid.ControlOrParentHasFocus == false)
                        {
                            fillBrush = Cache.GetBrush(Color.FromArgb(200, highlight));
                            textColor = Color.FromArgb(150, textColor);
                        }

                        graphics.FillRectangle(fillBrush, bounds);

                        if (state.Change != ChangeState.OK)
                        {
                            // A changed selected cell uses the selection font family and size in
                            // italics. The marker uses the same style at 75 % size in the row text
                            // color.
                            Font cellFont = Cache.GetFont(appearance.Selections.Font.FontFamily, appearance.Selections.Font.Size, FontStyle.Italic);
                            PaintCellText(text, bounds, this.grid.TextAlign, textColor, cellFont);

                            const float changeFontSize = 0.75f;
                            Font changeFont = Cache.GetFont(cellFont.FontFamily, cellFont.Size * changeFontSize, cellFont.Style);
                            PaintCellText(changeText, bounds, changeAlignment, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), changeFont);
                        }
                        else
                        {
                            PaintCellText(text, bounds, this.grid.TextAlign, textColor, appearance.Selections.Font);
                        }
                    }
                    else if (state.Highlighted && appearance.Highlighting.Enabled == true)
                    {
                        if (hideSelectedBrush == null)
                        {
                            // Uses the skin's HideSelection color at the highlighting opacity,
                            // fixed at first use like the other cached brushes.
                            hideSelectedBrush = new SolidBrush(Color.FromArgb(appearance.Highlighting.Opacity, MapSystemColor(cellSkin.CommonSkin, cellSkin.CommonSkin.Colors[CommonColors.HideSelection])));
                        }

                        graphics.FillRectangle(hideSelectedBrush, bounds);

                        if (state.Change != ChangeState.OK)
                        {
                            Font cellFont = Cache.GetFont(appearance.Highlighting.Font.FontFamily, appearance.Highlighting.Font.Size, FontStyle.Bold);
                            PaintCellText(text, bounds, this.grid.TextAlign, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), cellFont);

                            const float changeFontSize = 0.75f;
                            Font changeFont = Cache.GetFont(cellFont.FontFamily, cellFont.Size * changeFontSize, cellFont.Style);
                            PaintCellText(changeText, bounds, changeAlignment, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), changeFont);
                        }
                        else
                        {
                            PaintCellText(text, bounds, this.grid.TextAlign, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), appearance.Highlighting.Font);
                        }
                    }
                }
                else if (state.Change != ChangeState.OK)
                {
                    // A changed cell that is neither selected nor highlighted is shown in bold,
                    // with a smaller bold marker.
                    Font cellFont = Cache.GetFont(appearance.Cells.Font.FontFamily, appearance.Cells.Font.Size, FontStyle.Bold);
                    PaintCellText(text, bounds, this.grid.TextAlign, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), cellFont);

                    const float changeFontSize = 0.75f;
                    Font changeFont = Cache.GetFont(cellFont.FontFamily, cellFont.Size * changeFontSize, cellFont.Style);
                    PaintCellText(changeText, bounds, changeAlignment, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), changeFont);
                }
                else
                {
                    PaintCellText(text, bounds, this.grid.TextAlign, MapSystemColor(cellSkin, cellSkin[GridSkins.SkinGridRow].Color.ForeColor), appearance.Cells.Font);
                }

                if (grid.AllowEdit == false)
                {
                    // Read-only grids get a light-gray overlay at alpha 120 on top of the fill and
                    // text.
                    FillRectangle(bounds, Color.LightGray, Color.LightGray, LinearGradientMode.Vertical, 120);
                }

                // Cells grow by one pixel per side so that neighbouring borders overlap instead of
                // doubling. When columnIndex equals ColumnCount only the height grows, and when
                // rowIndex equals RowCount only the width grows. When both are equal the cell
                // keeps its size; for example, (10,10,50,20) inflated by (1,1) becomes
                // (9,9,52,22).
                if (columnIndex != grid.ColumnCount && rowIndex != grid.RowCount)
                {
                    bounds.Inflate(1, 1);
                }
                else if (columnIndex == grid.ColumnCount && rowIndex != grid.RowCount)
                {
                    bounds.Inflate(0, 1);
                }
                else if (columnIndex != grid.ColumnCount && rowIndex == grid.RowCount)
                {
                    bounds.Inflate(1, 0);
                }

                if (appearance.Cells.Rounded)
                {
                    // Rounded borders use a corner radius of 5.
                    graphics.DrawRoundedRectangle(cache.GetPen(borderColor), bounds, 5);
                }
                else
                {
                    graphics.DrawRectangle(cache.GetPen(borderColor), bounds);
                }
            }
        }

        /// <summary>
        /// Releases the lazily built cache and brushes and sets their fields to null, so a later
        /// paint builds them again. The skins and the cached colors are kept.
        /// </summary>
        protected virtual void Dispose(bool disposeManaged)
        {
            if (disposeManaged)
            {
                if (cache != null)
                {
                    cache.Dispose();
                    cache = null;
                }

                if (cellBaseBrush != null)
                {
                    cellBaseBrush.Dispose();
                    cellBaseBrush = null;
                }

                if (cellHighlightedBrush != null)
                {
                    cellHighlightedBrush.Dispose();
                    cellHighlightedBrush = null;
                }

                if (hideSelectedBrush != null)
                {
                    hideSelectedBrush.Dispose();
                    hideSelectedBrush = null;
                }

                if (backgroundBrush != null)
                {
                    backgroundBrush.Dispose();
                    backgroundBrush = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this call only matters if a derived class adds
            // one.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
