using System;

namespace DORLATIX.Controls.Grids
{
    /// <summary>A column's header (X axis) cell was clicked: the column and its X axis value.</summary>
    public class ColumnSelectedEventArgs : EventArgs
    {
        public ColumnSelectedEventArgs(int columnIndex, float xValue)
        {
            ColumnIndex = columnIndex;
            this.xValue = xValue;
        }

        public int ColumnIndex { get; }

        public float xValue { get; }
    }
}
