/*
 * Tests DevXGrid and TableEdit by sending key, mouse and scroll events straight to their protected
 * handlers. It covers selecting and typing into cells, the order of editor events, batch edits
 * over a selection, the PageUp increment, wheel movement, refused edits, the read-only mode, value
 * colouring and scrolling. Every grid has its axis in row and column 0, so data cells start at
 * (1,1).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Cells;
using DORLATIX.Maps;
using Xunit;
using static DORLATIX.Tests.ControlEvents;

namespace DORLATIX.Tests.Controls
{
    public class GridTests
    {
        static void Key(Control control, Keys key) => Send(control, "OnKeyDown", new KeyEventArgs(key));

        /// <summary>Types text into the grid (which opens its editor) and presses Enter or Escape in the editor.</summary>
        static void Type(BasicGrid grid, string text, Keys finish = Keys.Enter)
        {
            // The first typed character opens the grid's MemoEdit, which is then the only MemoEdit
            // among the grid's controls.
            Send(grid, "OnKeyPress", new KeyPressEventArgs(text[0]));
            MemoEdit editor = grid.Controls.OfType<MemoEdit>().Single();
            // The whole text is put into the editor, with the caret after its end, before the
            // finishing key is pressed.
            editor.Text = text;
            editor.SelectionStart = text.Length;
            Send(editor, "OnKeyDown", new KeyEventArgs(finish));
        }

        static DevXGrid ShowGrid(Form form)
        {
            // Three X values by two Y values give six data cells, which start at 0.
            var grid = new DevXGrid { Dock = DockStyle.Fill, XValues = new float[] { 1000, 2000, 3000 }, YValues = new float[] { 10, 20 } };
            form.Controls.Add(grid);
            form.Show();
            grid.Focus();
            return grid;
        }

        [Fact]
        public void MapGridSelectsAndEditsACellAndReportsIt()
        {
            Ui.Run(async () =>
            {
                var form = new Form { Size = new Size(500, 300) };
                DevXGrid grid = ShowGrid(form);
                var events = new List<string>();
                grid.TextEditorShown += (s, e) => events.Add("shown");
                // Records the column, row and old and new values of each single-cell change.
                grid.CellValueModified += (s, e) => events.Add($"modified {e.ColumnIndex},{e.RowIndex} {e.OriginalValue}->{e.Value}");
                grid.TextEditorHidden += (s, e) => events.Add("hidden");
                grid.TextEditorChangedValue += (s, e) => events.Add("changed");

                Key(grid, Keys.Right);          // from the first data cell (1,1) to (2,1)
                Assert.True(grid.GetCell(2, 1).State.Selected);
                Type(grid, "12.5");

                Assert.Equal(12.5f, grid.GetCell(2, 1).Value);
                Assert.Equal(ChangeState.ChangedByUser, grid.GetCell(2, 1).State.Change);
                // Expected order: the editor opens, the cell changes (0 to 12.5), the
                // value-changed event fires, and then the editor closes.
                Assert.Equal(new[] { "shown", "modified 2,1 0->12.5", "changed", "hidden" }, events);
                // The edit hit a data cell, so the axis values are unchanged.
                Assert.Equal(new float[] { 1000, 2000, 3000 }, grid.XValues);
                await Task.Yield();
            });
        }

        [Fact]
        public void TableEditDialogWritesTheEditIntoTheTable()
        {
            Ui.Run(async () =>
            {
                var table = new Table2D
                {
                    XAxis = new TableAxis { Values = new float[] { 500, 1000 } },
                    YAxis = new TableAxis { Values = new float[] { 0, 50, 100 } },
                    Values = new float[,] { { 1, 2, 3 }, { 4, 5, 6 } },
                };
                using (var form = new FormTableEdit { Table = table })
                {
                    // ShowDialog blocks until the form closes, so the edit runs in Shown and ends
                    // by clicking Ok.
                    form.Shown += (s, e) =>
                    {
                        TableEdit edit = form.Controls.OfType<TableEdit>().Single();
                        // Cell (c, r) shows Values[c - 1, r - 1], so (2,2) is Values[1, 1] = 5.
                        Assert.Equal(5f, edit.GetCell(2, 2).Value);   // Values[1, 1]
                        edit.Focus();
                        Key(edit, Keys.Down);                           // cell (1,2): Values[0, 1]
                        Type(edit, "9");
                        form.Controls.OfType<PanelControl>().Single().Controls.OfType<SimpleButton>().Single(b => b.Text == "Ok").PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }
                // Only Values[0, 1] changed from 2 to 9; the Y axis is untouched.
                Assert.Equal(new float[,] { { 1, 9, 3 }, { 4, 5, 6 } }, table.Values);
                Assert.Equal(new float[] { 0, 50, 100 }, table.YAxis.Values);
                await Task.Yield();
            });
        }

        [Fact]
        public void TypedValueGoesToEverySelectedCellInOneChange()
        {
            Ui.Run(async () =>
            {
                DevXGrid grid = ShowGrid(new Form { Size = new Size(500, 300) });
                var batches = new List<MultipleCellValuesChangedEventArgs>();
                grid.MultipleCellValuesChanged += (s, e) => batches.Add(e);

                Key(grid, Keys.Right);
                // Ctrl+A selects all six data cells, and the typed 3 reaches them in a single
                // MultipleCellValuesChanged event.
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.A | Keys.Control));
                Type(grid, "3");

                Assert.Single(batches);
                Assert.Equal(6, batches[0].CellsChanged.Length);
                Assert.All(batches[0].CellsChanged, c => Assert.Equal(3f, c.Value));
                Assert.Equal(10f, grid.GetCell(0, 1).Value);    // axis cells are not data cells
                await Task.Yield();
            });
        }

        [Fact]
        public void PageUpAddsItsIncrementToTheSelectedCellsAndTheWheelMovesTheSelectedCell()
        {
            Ui.Run(async () =>
            {
                DevXGrid grid = ShowGrid(new Form { Size = new Size(500, 300) });
                // With Values replaced by two columns of one row, the data cells are (1,1) = 4.5
                // and (2,1) = 6.
                grid.Values = new float[,] { { 4.5f }, { 6 } };
                var modified = new List<string>();
                grid.CellValueModified += (s, e) => modified.Add($"{e.ColumnIndex},{e.RowIndex} {e.OriginalValue}->{e.Value}");
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.A | Keys.Control));
                Key(grid, Keys.PageUp);
                // PageUp adds 1 to each selected cell, one CellValueModified per cell: 4.5 to 5.5
                // and 6 to 7.
                Assert.Equal(new[] { "1,1 4.5->5.5", "2,1 6->7" }, modified);

                // Two notches of the wheel down move the selected cell two rows down.
                grid.YValues = new float[] { 10, 20, 30 };
                // A wheel delta of -240 is two notches of 120 downward, taking the selection from
                // (1,1) to (1,3) alone.
                Send(grid, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -240));
                Assert.Equal(new[] { grid.GetCell(1, 3) }, grid.GetSelected());
                await Task.Yield();
            });
        }

        [Fact]
        public void EditorChangesNothingOnEscapeOrTextThatIsNoNumber()
        {
            Ui.Run(async () =>
            {
                DevXGrid grid = ShowGrid(new Form { Size = new Size(500, 300) });
                int changed = 0, hidden = 0;
                grid.TextEditorChangedValue += (s, e) => changed++;
                grid.TextEditorHidden += (s, e) => hidden++;
                Key(grid, Keys.Right);

                // Escape drops the typed 7, and "-x" is not a number. Each closes the editor, so
                // hidden is 2, changed stays 0 and the cell keeps 0.
                Type(grid, "7", Keys.Escape);
                Type(grid, "-x");

                Assert.Equal(0f, grid.GetCell(2, 1).Value);
                Assert.Equal(2, hidden);
                Assert.Equal(0, changed);
                Assert.False(grid.TextEditorShowing);
                await Task.Yield();
            });
        }

        [Fact]
        public void ReadOnlyGridOpensNoEditor()
        {
            Ui.Run(async () =>
            {
                DevXGrid grid = ShowGrid(new Form { Size = new Size(500, 300) });
                grid.AllowEdit = false;
                Key(grid, Keys.Right);
                // With AllowEdit off, a typed digit must not open the editor.
                Send(grid, "OnKeyPress", new KeyPressEventArgs('4'));
                Assert.False(grid.TextEditorShowing);
                await Task.Yield();
            });
        }

        [Fact]
        public void CellsAreColouredFromBlueForTheLowestToRedForTheHighestValue()
        {
            Ui.Run(async () =>
            {
                DevXGrid grid = ShowGrid(new Form { Size = new Size(500, 300) });
                Key(grid, Keys.Right);
                Type(grid, "100");
                // 100 in (2,1) is the highest value and the 0 in (1,1) the lowest, so they take
                // the red and blue ends.
                Color highest = grid.GetCell(2, 1).ValueColoring.Color, lowest = grid.GetCell(1, 1).ValueColoring.Color;
                Assert.True(highest.R == 255 && highest.B == 0);
                Assert.True(lowest.B == 255 && lowest.R == 0);
                await Task.Yield();
            });
        }
        [Fact]
        public void GridScrollsWhenItsCellsDoNotFit()
        {
            Ui.Run(async () =>
            {
                var form = new Form { Size = new Size(300, 150) };
                DevXGrid grid = ShowGrid(form);
                // Thirty rows in a 150-pixel-high form need vertical scrolling.
                grid.YValues = Enumerable.Range(1, 30).Select(i => (float)i).ToArray();
                var scrollBar = grid.Controls.OfType<DevExpress.XtraEditors.VScrollBar>().Single();
                Assert.True(scrollBar.Visible);
                Point before = grid.PointToVirtual(new Point(50, 50));

                // The bar's value is set and its Scroll handler called, as a thumb drag to 40
                // would do.
                scrollBar.Value = 40;
                Send(scrollBar, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, 40));

                // After scrolling, the same client point maps 40 pixels further down in the grid.
                Assert.Equal(before.Y + 40, grid.PointToVirtual(new Point(50, 50)).Y);
                Assert.False(grid.Controls.OfType<DevExpress.XtraEditors.HScrollBar>().Single().Visible);
                await Task.Yield();
            });
        }
    }
}
