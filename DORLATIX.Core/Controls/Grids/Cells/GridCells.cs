using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace DORLATIX.Controls.Grids.Cells
{
    /// <summary>
    /// The cells of a grid: (ColumnCount + 1) x (RowCount + 1), row 0 the X axis, column 0 the
    /// Y axis, laid out as equal cells of CellSize in virtual (unscrolled) coordinates.
    /// </summary>
    public class GridCells
    {
        private Cell[,] cells = new Cell[1, 1] { { new Cell(0, 0) } };

        /// <summary>Raised once per change of one or more values, with each cell's old and new value.</summary>
        internal event Action<CellValueChangedEventArgs[]> ValuesChanged;

        public int ColumnCount => cells.GetLength(0) - 1;

        public int RowCount => cells.GetLength(1) - 1;

        public bool FixedPrecision { get; set; }

        public bool ShowTrailingZeros { get; set; }

        /// <summary>Decimals of the data cells, the X axis and the Y axis when FixedPrecision is set.</summary>
        internal int Precision = 2, XPrecision = 2, YPrecision = 2;

        internal Size CellSize = new Size(50, 20);

        /// <summary>Resizes to columns x rows of data, keeping the values that still fit.</summary>
        internal void Resize(int columns, int rows)
        {
            var resized = new Cell[Math.Max(columns, 0) + 1, Math.Max(rows, 0) + 1];
            for (int c = 0; c < resized.GetLength(0); c++)
                for (int r = 0; r < resized.GetLength(1); r++)
                    resized[c, r] = c < cells.GetLength(0) && r < cells.GetLength(1) ? cells[c, r] : new Cell(c, r);
            cells = resized;
        }

        public Cell GetCell(int columnIndex, int rowIndex)
        {
            if (columnIndex < 0 || rowIndex < 0 || columnIndex > ColumnCount || rowIndex > RowCount)
                return null;
            return cells[columnIndex, rowIndex];
        }

        /// <summary>The cell at a virtual point; null outside the cells.</summary>
        public Cell GetCell(Point virtualPoint)
        {
            if (virtualPoint.X < 0 || virtualPoint.Y < 0)
                return null;
            return GetCell(virtualPoint.X / CellSize.Width, virtualPoint.Y / CellSize.Height);
        }

        internal Rectangle GetBounds(int columnIndex, int rowIndex)
        {
            return new Rectangle(columnIndex * CellSize.Width, rowIndex * CellSize.Height, CellSize.Width, CellSize.Height);
        }

        internal IEnumerable<Cell> All()
        {
            for (int r = 0; r <= RowCount; r++)
                for (int c = 0; c <= ColumnCount; c++)
                    yield return cells[c, r];
        }

        /// <summary>The selected cells, row by row.</summary>
        public Cell[] GetSelected()
        {
            var selected = new List<Cell>();
            foreach (Cell cell in All())
                if (cell.State.Selected)
                    selected.Add(cell);
            return selected.ToArray();
        }

        public void DeselectAll()
        {
            foreach (Cell cell in All())
                cell.State.Selected = false;
        }

        /// <summary>Selects the data cells between two corners (either order).</summary>
        internal void Select(int column1, int row1, int column2, int row2)
        {
            for (int c = Math.Max(1, Math.Min(column1, column2)); c <= Math.Min(ColumnCount, Math.Max(column1, column2)); c++)
                for (int r = Math.Max(1, Math.Min(row1, row2)); r <= Math.Min(RowCount, Math.Max(row1, row2)); r++)
                    cells[c, r].State.Selected = true;
        }

        public void SetValue(int columnIndex, int rowIndex, float value)
        {
            SetValues(new[] { GetCell(columnIndex, rowIndex) }, value, ChangeState.OK);
        }

        /// <summary>Gives cells one value; a change by the user marks the cells changed.</summary>
        internal void SetValues(IEnumerable<Cell> changing, float value, ChangeState change)
        {
            var changes = new List<CellValueChangedEventArgs>();
            foreach (Cell cell in changing)
            {
                if (cell == null || cell.Value == value)
                    continue;
                changes.Add(new CellValueChangedEventArgs(cell.ColumnIndex, cell.RowIndex, cell.Value, value));
                cell.Value = value;
                if (change != ChangeState.OK)
                    cell.State.Change = change;
            }
            if (changes.Count > 0)
                ValuesChanged?.Invoke(changes.ToArray());
        }

        /// <summary>Sets values without raising changes (loading): they become the original values too.</summary>
        internal void Load(int columnIndex, int rowIndex, float value)
        {
            Cell cell = cells[columnIndex, rowIndex];
            cell.Value = cell.OriginalValue = value;
        }

        internal string GetText(Cell cell)
        {
            if (cell.ColumnIndex == 0 && cell.RowIndex == 0)
                return string.Empty;
            if (!FixedPrecision)
                return cell.Value.ToString(CultureInfo.CurrentCulture);
            int decimals = cell.RowIndex == 0 ? XPrecision : cell.ColumnIndex == 0 ? YPrecision : Precision;
            string format = "0." + new string(ShowTrailingZeros ? '0' : '#', Math.Max(decimals, 0));
            return cell.Value.ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
