// Stand-in for the Gigasoft ProEssentials charting library (not served here): arguments of the chart's click and move events.
using System;

namespace Gigasoft.ProEssentials.EventArg
{
    public class TableAnnotationEventArgs : EventArgs
    {
        public TableAnnotationEventArgs(bool doubleClick, int workingTable, int rowIndex, int columnIndex)
        {
            DoubleClick = doubleClick;
            WorkingTable = workingTable;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public bool DoubleClick { get; }
        public int WorkingTable { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
    }

    public class TAMovedEventArgs : EventArgs
    {
        public int tableIndex;

        internal TAMovedEventArgs(int tableIndex)
        {
            this.tableIndex = tableIndex;
        }
    }

    public class XAxisLabelEventArgs : EventArgs
    {
    }

    public class YAxisLabelEventArgs : EventArgs
    {
        internal YAxisLabelEventArgs(int axisIndex, bool right)
        {
            AxisIndex = axisIndex;
            Right = right;
        }

        public int AxisIndex { get; }
        public bool Right { get; }
    }
}
