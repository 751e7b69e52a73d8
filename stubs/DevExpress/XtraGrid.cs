// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraGrid grid view over a list of rows, which filters rows by its find text and sorts them by its columns, raising its custom filter and sort events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, Custom }

    public enum ColumnFilterMode { Value, DisplayText }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        internal PropertyDescriptor Property;

        public string FieldName { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowFilterEventArgs : EventArgs
    {
        public RowFilterEventArgs(int listSourceRow, bool visible)
        {
            ListSourceRow = listSourceRow;
            Visible = visible;
        }

        public int ListSourceRow { get; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object rowObject1, object rowObject2, ColumnSortOrder sortOrder, int result)
        {
            Column = column;
            RowObject1 = rowObject1;
            RowObject2 = rowObject2;
            SortOrder = sortOrder;
            Result = result;
        }

        public GridColumn Column { get; }
        public object RowObject1 { get; }
        public object RowObject2 { get; }
        public ColumnSortOrder SortOrder { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class ColumnViewOptionsFind
    {
        public bool ShowFindButton { get; set; } = true;

        /// <summary>The field the find text is matched in; "*" or empty for every column.</summary>
        public string FindFilterColumns { get; set; } = "*";

        /// <summary>
        /// ShowFindButton and FindNullPrompt are only stored, because this stub draws no find
        /// panel, unlike the real view.
        /// </summary>
        public string FindNullPrompt { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : Component
    {
        public IList DataSource { get; set; }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public string FindFilterText { get; set; }

        public event RowFilterEventHandler CustomRowFilter;
        public event CustomColumnSortEventHandler CustomColumnSort;

        /// <summary>A column for each browsable public property of the rows.</summary>
        internal void PopulateColumns()
        {
            Columns.Clear();
            Type rowType = DataSource?.GetType().GetElementType() ?? DataSource?.Cast<object>().FirstOrDefault()?.GetType();
            if (rowType == null)
                return;
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rowType))
            {
                if (p.IsBrowsable)
                    Columns.Add(new GridColumn { FieldName = p.Name, Property = p });
            }
        }

        internal object GetValue(object row, GridColumn column) => column.Property?.GetValue(row);

        /// <summary>The rows the view shows: those passing the find text (or the custom filter), in column sort order.</summary>
        internal List<object> GetVisibleRows()
        {
            var rows = new List<object>();
            if (DataSource == null)
                return rows;
            string find = FindFilterText;
            for (int i = 0; i < DataSource.Count; i++)
            {
                object row = DataSource[i];
                // FindFilterColumns is compared whole against one FieldName. A semicolon-separated
                // list of fields, which the real grid accepts, therefore matches no column here
                // and hides every row while find text is set, unless a CustomRowFilter handler
                // decides.
                bool visible = string.IsNullOrEmpty(find) || Columns
                    .Where(c => OptionsFind.FindFilterColumns == "*" || string.IsNullOrEmpty(OptionsFind.FindFilterColumns) || c.FieldName == OptionsFind.FindFilterColumns)
                    .Any(c => Convert.ToString(GetValue(row, c))?.IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0);
                var e = new RowFilterEventArgs(i, visible);
                CustomRowFilter?.Invoke(this, e);
                if (e.Handled ? e.Visible : visible)
                    rows.Add(row);
            }
            var sorted = Columns.Where(c => c.SortOrder != ColumnSortOrder.None).ToList();
            if (sorted.Count > 0)
                rows = rows.OrderBy(r => r, Comparer<object>.Create((a, b) => Compare(sorted, a, b))).ToList();
            return rows;
        }

        private int Compare(List<GridColumn> sorted, object a, object b)
        {
            foreach (GridColumn column in sorted)
            {
                int result = Comparer.Default.Compare(GetValue(a, column), GetValue(b, column));
                if (column.SortOrder == ColumnSortOrder.Descending)
                    result = -result;
                if (column.SortMode == ColumnSortMode.Custom)
                {
                    var e = new CustomColumnSortEventArgs(column, a, b, column.SortOrder, result);
                    CustomColumnSort?.Invoke(this, e);
                    if (e.Handled)
                        result = e.Result;
                }
                if (result != 0)
                    return result;
            }
            return 0;
        }
    }
}
