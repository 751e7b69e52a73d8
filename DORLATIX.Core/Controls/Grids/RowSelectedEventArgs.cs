using System;

namespace DORLATIX.Controls.Grids
{
    /// <summary>A row's header (Y axis) cell was clicked: the row and its Y axis value.</summary>
    public class RowSelectedEventArgs : EventArgs
    {
        public RowSelectedEventArgs(int rowIndex, float yValue)
        {
            RowIndex = rowIndex;
            this.yValue = yValue;
        }

        public int RowIndex { get; }

        public float yValue { get; }
    }
}
