/*
 * Mirrors a Table's axes and values into the grid and writes the user's cell edits back into the
 * table's own arrays. Table value (x, y) sits at grid cell (x + 1, y + 1), since row 0 and column
 * 0 hold the axes. The setter fills the grid with the loading flag raised so the change handler
 * ignores those writes. The handler maps each edited cell back to an axis or value entry, or
 * restores the old text when axis editing is off.
 */
using DORLATIX.Controls.Grids;
using DORLATIX.Maps;

namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// A grid that shows a <see cref="Table"/> (a 1-D or 2-D table: its X axis in row 0, its
    /// Y axis in column 0) and writes the user's changes back into it; axis changes are kept only
    /// where AllowEditXAxis / AllowEditYAxis allow them.
    /// </summary>
    public class TableEdit : DevXGrid
    {
        private Table table;
        /// <summary>
        /// While true, cell changes come from this class itself and the change handler skips them.
        /// </summary>
        private bool loading;

        public TableEdit()
        {
            MultipleCellValuesChanged += TableEdit_MultipleCellValuesChanged;
        }

        public bool AllowEditXAxis { get; set; }

        public bool AllowEditYAxis { get; set; }

        public Table Table
        {
            get { return table; }
            set
            {
                table = value;
                // A null table returns before touching the grid, so the grid keeps whatever it
                // showed before.
                if (table == null)
                    return;
                loading = true;
                SuspendPainting();
                float[] xValues = table.GetAxis(0).Values;
                XValues = xValues;
                // A 1-D table gets a one-entry Y axis, so only a single data row is filled.
                YValues = table.AxisCount > 1 ? table.GetAxis(1).Values : new float[1];
                for (int x = 0; x < ColumnCount; x++)
                    for (int y = 0; y < RowCount; y++)
                        cells.SetValue(x + 1, y + 1, GetValue(x, y));
                ResumePainting();
                loading = false;
            }
        }

        private float GetValue(int x, int y)
        {
            // For a 1-D table y is ignored and every row reads Values[x].
            return table is Table2D table2D ? table2D.Values[x, y] : ((Table1D)table).Values[x];
        }

        private void TableEdit_MultipleCellValuesChanged(object sender, MultipleCellValuesChangedEventArgs e)
        {
            if (loading || table == null)
                return;
            foreach (CellValueChangedEventArgs change in e.CellsChanged)
            {
                // Grid indices are shifted back by one, so an edit at column 3, row 2 becomes
                // table value [2, 1].
                int x = change.ColumnIndex - 1, y = change.RowIndex - 1;
                if (change.RowIndex == 0 || change.ColumnIndex == 0)
                {
                    bool xAxis = change.RowIndex == 0;
                    Axis axis = xAxis ? table.GetAxis(0) : table.AxisCount > 1 ? table.GetAxis(1) : null;
                    if (axis != null && (xAxis ? AllowEditXAxis : AllowEditYAxis))
                        axis.Values[xAxis ? x : y] = change.Value;
                    else
                    {
                        // Not editable: the cell goes back to the axis value.
                        loading = true;
                        // Loading is raised around the restore so this write is not handled again
                        // as a new user edit.
                        cells.SetValue(change.ColumnIndex, change.RowIndex, change.OriginalValue);
                        loading = false;
                    }
                }
                else if (table is Table2D table2D)
                    table2D.Values[x, y] = change.Value;
                else
                    ((Table1D)table).Values[x] = change.Value;
            }
        }
    }
}
