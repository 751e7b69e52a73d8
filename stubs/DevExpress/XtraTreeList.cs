// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraTreeList list on the Windows Forms DataGridView, columns bound by FieldName.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : DataGridView
    {
        public TreeList()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            OptionsView = new TreeListOptionsView(this);
            OptionsBehavior = new TreeListOptionsBehavior(this);
        }

        public TreeListOptionsBehavior OptionsBehavior { get; }
        /// <summary>
        /// OptionsFind and OptionsMenu are only stored. No find panel or column menu appears,
        /// unlike the real TreeList.
        /// </summary>
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsView OptionsView { get; }

        public void BestFitColumns()
        {
            AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        public void BeginUpdate()
        {
            updates++;
            SuspendLayout();
        }

        /// <summary>Ends an update; the last one shows the nodes changed meanwhile.</summary>
        public void EndUpdate()
        {
            if (updates > 0 && --updates == 0)
                RefreshRows();
            ResumeLayout();
        }

        public void ClearNodes()
        {
            if (DataSource == null)
                Nodes.Clear();
        }
    }

    public class TreeListOptionsBehavior
    {
        private readonly TreeList owner;

        internal TreeListOptionsBehavior(TreeList owner)
        {
            this.owner = owner;
        }

        public bool PopulateServiceColumns { get; set; }

        public bool Editable
        {
            get { return !owner.ReadOnly; }
            set { owner.ReadOnly = !value; }
        }

        public bool ReadOnly
        {
            get { return owner.ReadOnly; }
            set { owner.ReadOnly = value; }
        }
    }

    public class TreeListOptionsFind
    {
        public int FindDelay { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool AllowFindPanel { get; set; }
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
    }

    /// <summary>AutoWidth fits the columns to the list's width; off, each column keeps its own width.</summary>
    public class TreeListOptionsView
    {
        private readonly TreeList owner;

        internal TreeListOptionsView(TreeList owner)
        {
            this.owner = owner;
        }

        public DefaultNodeCheckBoxStyle CheckBoxStyle
        {
            get { return checkBoxStyle; }
            set
            {
                checkBoxStyle = value;
                owner.SetCheckBoxes(value == DefaultNodeCheckBoxStyle.Check);
            }
        }

        private DefaultNodeCheckBoxStyle checkBoxStyle;

        /// <summary>
        /// These four options are only stored. The rows form a flat grid without the tree lines,
        /// bands or alternating row colours the real TreeList can show.
        /// </summary>
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowBandsMode { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowTreeLines { get; set; }

        public bool ShowIndicator
        {
            get { return owner.RowHeadersVisible; }
            set { owner.RowHeadersVisible = value; }
        }

        public bool AutoWidth
        {
            get { return owner.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; }
            set { owner.AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>Caption is the header, FieldName the bound property.</summary>
    public class TreeListColumn : DataGridViewTextBoxColumn
    {
        public string Caption
        {
            get { return HeaderText; }
            set { HeaderText = value; }
        }

        public string FieldName
        {
            get { return DataPropertyName; }
            set { DataPropertyName = value; }
        }

        /// <summary>
        /// VisibleIndex is only stored. In the real TreeList, -1 hides a column and other values
        /// set its order; here, visibility and order stay with DataGridView's Visible and
        /// DisplayIndex.
        /// </summary>
        public int VisibleIndex { get; set; }

        /// <summary>The editor the column's cells are edited in.</summary>
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }

        public DevExpress.Utils.AppearanceObject AppearanceCell { get; } = new DevExpress.Utils.AppearanceObject();
        public DevExpress.Utils.AppearanceObject AppearanceHeader { get; } = new DevExpress.Utils.AppearanceObject();
        public SortOrder SortOrder { get; set; }
        public DevExpress.XtraTreeList.Data.UnboundColumnType UnboundType { get; set; }

        public string ToolTip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        public DevExpress.XtraGrid.ColumnFilterMode FilterMode { get; set; }

        public int MinWidth
        {
            get { return MinimumWidth; }
            set { MinimumWidth = Math.Max(2, value); }
        }

        public TreeListColumn()
        {
            OptionsColumn = new TreeListOptionsColumn(this);
        }

        public TreeListOptionsColumn OptionsColumn { get; }
    }

    public class TreeListOptionsColumn
    {
        private readonly TreeListColumn column;

        internal TreeListOptionsColumn(TreeListColumn column)
        {
            this.column = column;
        }

        /// <summary>
        /// AllowEdit and AllowMove are only stored. Setting AllowEdit false leaves the cells
        /// editable, unlike the real column; ReadOnly below is what locks them.
        /// </summary>
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool FixedWidth { get; set; }

        public bool ReadOnly
        {
            get { return column.ReadOnly; }
            set { column.ReadOnly = value; }
        }
    }
}
