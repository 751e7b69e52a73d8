using DORLATIX.Controls.Grids.Cells;

namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>Header: the axis row 0 and axis column 0 (with the corner); DataCell: the table's values.</summary>
    public enum CellKind
    {
        Header,
        DataCell,
    }

    /// <summary>
    /// One cell of a grid at (ColumnIndex, RowIndex); row 0 holds the X axis, column 0 the Y axis.
    /// </summary>
    public class Cell
    {
        public Cell(int columnIndex, int rowIndex)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            Kind = columnIndex == 0 || rowIndex == 0 ? CellKind.Header : CellKind.DataCell;
        }

        public int ColumnIndex { get; }

        public int RowIndex { get; }

        public CellKind Kind { get; }

        public float Value { get; internal set; }

        /// <summary>The value the cell had before its first change.</summary>
        public float OriginalValue { get; internal set; }

        public CellState State { get; } = new CellState();

        /// <summary>The colour the cell's value gives it; null when value colouring is off.</summary>
        public ValueColoringData ValueColoring { get; set; }
    }
}
