// Stand-in for the DevExpress UI library (not served here): DevExpress search lookup editor settings and the editor a bar item shows for them (display text, find box, list of the view's rows; picking a row makes it the edit value).
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// A bar item shows these settings as a panel of display text, find box and row list hosted in
    /// the menu, not as the DevExpress drop-down with a popup grid; choosing a row sets the edit
    /// value at once.
    /// </summary>
    public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSearchLookUpEdit : RepositoryItemButtonEdit
    {
        public object DataSource
        {
            get { return PopupView.DataSource; }
            // A data source that is not an IList, such as a DataTable, becomes null here, while
            // DevExpress accepts it.
            set { PopupView.DataSource = value as IList; }
        }

        public string NullText { get; set; }
        public bool ShowFooter { get; set; } = true;
        public bool ShowClearButton { get; set; } = true;
        public TextEditStyles TextEditStyle { get; set; }
        public GridView PopupView { get; } = new GridView();

        public event CustomDisplayTextEventHandler CustomDisplayText;

        public void PopulateViewColumns()
        {
            PopupView.PopulateColumns();
        }

        internal string GetDisplayText(object value)
        {
            var e = new CustomDisplayTextEventArgs(value, value == null ? NullText : Convert.ToString(value));
            CustomDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        internal override Control CreateBarEditor(BarEditItem item)
        {
            return new SearchLookUpBarEditor(this, item);
        }
    }

    internal class SearchLookUpBarEditor : Panel
    {
        private readonly RepositoryItemSearchLookUpEdit properties;
        private readonly BarEditItem item;
        private readonly Label display = new Label { Dock = DockStyle.Top };
        private readonly TextBox find = new TextBox { Dock = DockStyle.Top };
        private readonly ListBox rows = new ListBox { Dock = DockStyle.Fill };
        private bool filling;

        private class Row
        {
            public object Value;
            public string Text;
            public override string ToString() => Text;
        }

        public SearchLookUpBarEditor(RepositoryItemSearchLookUpEdit properties, BarEditItem item)
        {
            this.properties = properties;
            this.item = item;
            Size = new System.Drawing.Size(320, 220);
            Controls.Add(rows);
            Controls.Add(find);
            Controls.Add(display);
            display.Text = properties.GetDisplayText(item.EditValue);
            item.EditValueChanged += (s, e) => display.Text = properties.GetDisplayText(item.EditValue);
            find.TextChanged += (s, e) => FillRows();
            rows.SelectedIndexChanged += (s, e) =>
            {
                if (!filling && rows.SelectedItem is Row row)
                    item.EditValue = row.Value;
            };
            FillRows();
        }

        private void FillRows()
        {
            GridView view = properties.PopupView;
            view.FindFilterText = find.Text;
            filling = true;
            rows.BeginUpdate();
            rows.Items.Clear();
            foreach (object row in view.GetVisibleRows())
                rows.Items.Add(new Row { Value = row, Text = string.Join(" | ", view.Columns.Select(c => Convert.ToString(view.GetValue(row, c)))) });
            rows.EndUpdate();
            filling = false;
        }
    }
}
