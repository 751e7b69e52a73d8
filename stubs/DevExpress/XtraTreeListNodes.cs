// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraTreeList nodes (unbound mode): a tree of nodes shown as the rows of the expanded nodes, with check boxes, expand on double click, in-cell editors from the columns' repository items, hit test and tooltips.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum DefaultNodeCheckBoxStyle { Default, Check }

    /// <summary>
    /// This stub reports only None and Cell, while DevExpress's HitInfoType also names other parts,
    /// such as the expand button. A click on such a part counts as a cell here.
    /// </summary>
    public enum HitInfoType { None, Cell }

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node)
        {
        }

        public bool CanExpand { get; set; } = true;
    }

    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node)
        {
            PrevState = prevState;
            State = state;
        }

        public CheckState PrevState { get; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }

    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node) : base(node)
        {
        }
    }

    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node)
        {
            OldNode = oldNode;
        }

        public TreeListNode OldNode { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column) : base(node)
        {
            Column = column;
        }

        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class TreeListOptionsSelection
    {
        /// <summary>
        /// This setting is kept but never read in this stub, so it changes nothing. In DevExpress,
        /// turning it off drops the focused cell's own appearance.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    /// <summary>The node side of TreeList: its nodes and the rows that show them.</summary>
    public partial class TreeList
    {
        private DataGridViewCheckBoxColumn checkColumn;
        private TreeListNode focusedNode;
        private Control activeEditor;
        private ToolTipController toolTipController;
        private int updates;
        private bool filling;

        public TreeListNodes Nodes => nodes ?? (nodes = new TreeListNodes(this, null));
        private TreeListNodes nodes;

        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public List<XtraEditors.Repository.RepositoryItem> RepositoryItems { get; } = new List<XtraEditors.Repository.RepositoryItem>();
        /// <summary>
        /// StateImageList and each node's StateImageIndex and ImageIndex are stored but never drawn
        /// here. DevExpress shows those images beside each node.
        /// </summary>
        public object StateImageList { get; set; }

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set
            {
                if (toolTipController == null && value != null)
                    MouseMove += (s, e) => toolTipController?.ShowFor(this, e.Location);
                toolTipController = value;
            }
        }

        public TreeListNode FocusedNode => focusedNode;

        public event BeforeExpandEventHandler BeforeExpand;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event NodeChangedEventHandler NodeChanged;
        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        internal IList<TreeListColumn> TreeColumns => Columns.OfType<TreeListColumn>().ToList();

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            return AppendNode(nodeData, parentNode, null);
        }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode(this, parentNode, nodeData as object[] ?? new[] { nodeData }) { Tag = tag };
            (parentNode?.Nodes ?? Nodes).List.Add(node);
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node));
            RefreshRows();
            return node;
        }

        public void DeleteNode(TreeListNode node)
        {
            (node.ParentNode?.Nodes ?? Nodes).List.Remove(node);
            RefreshRows();
        }

        public void ExpandAll() => WhileUpdating(() => SetExpanded(Nodes, true));

        public void CollapseAll() => WhileUpdating(() => SetExpanded(Nodes, false));

        private static void SetExpanded(TreeListNodes list, bool expanded)
        {
            foreach (TreeListNode node in list.ToList())
            {
                node.Expanded = expanded;
                SetExpanded(node.Nodes, expanded);
            }
        }

        public void UncheckAll() => WhileUpdating(() =>
        {
            foreach (TreeListNode node in AllNodes(Nodes))
                node.CheckState = CheckState.Unchecked;
        });

        /// <summary>Changes many nodes and fills the rows once, at the end, rather than after each node.</summary>
        private void WhileUpdating(Action change)
        {
            BeginUpdate();
            try
            {
                change();
            }
            finally
            {
                EndUpdate();
            }
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeListNodes list) => list.SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));

        public void SetFocusedNode(TreeListNode node)
        {
            DataGridViewRow row = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == node);
            if (row != null)
            {
                CurrentCell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                // The row may have been current already (made so while the rows were filled).
                if (CurrentRow == row)
                    SetFocused(node);
            }
        }

        private void SetFocused(TreeListNode node)
        {
            if (node == focusedNode)
                return;
            TreeListNode old = focusedNode;
            focusedNode = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
        }

        public void BeginUnboundLoad() => BeginUpdate();

        public void EndUnboundLoad() => EndUpdate();

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            HitTestInfo hit = HitTest(point.X, point.Y);
            var info = new TreeListHitInfo();
            if (hit.Type == DataGridViewHitTestType.Cell && Columns[hit.ColumnIndex] is TreeListColumn column)
            {
                info.HitInfoType = HitInfoType.Cell;
                info.Node = Rows[hit.RowIndex].Tag as TreeListNode;
                info.Column = column;
            }
            return info;
        }

        internal void SetCheckBoxes(bool show)
        {
            if (show && checkColumn == null)
            {
                checkColumn = new DataGridViewCheckBoxColumn { ThreeState = true, ReadOnly = true, Width = 24, AutoSizeMode = DataGridViewAutoSizeColumnMode.None };
                Columns.Insert(0, checkColumn);
            }
        }

        /// <summary>Shows a row for each node whose parents are all expanded, in tree order.</summary>
        internal void RefreshRows()
        {
            // Every change clears and refills all rows of the underlying DataGridView. The real
            // TreeList is its own control and draws its nodes without such rows. That is why the
            // focused node is carried over by node rather than by row.
            if (updates > 0 || DataSource != null)
                return;
            TreeListNode focused = focusedNode;
            filling = true;
            Rows.Clear();
            IList<TreeListColumn> columns = TreeColumns;
            foreach (TreeListNode node in VisibleNodes(Nodes))
            {
                var row = new DataGridViewRow { Tag = node };
                row.CreateCells(this);
                foreach (TreeListColumn column in columns)
                    row.Cells[column.Index].Value = node.GetValue(column);
                if (checkColumn != null)
                    row.Cells[checkColumn.Index].Value = node.CheckState;
                Rows.Add(row);
            }
            filling = false;
            if (focused != null)
                SetFocusedNode(focused);
        }

        private static IEnumerable<TreeListNode> VisibleNodes(TreeListNodes list) =>
            list.SelectMany(n => new[] { n }.Concat(n.Expanded ? VisibleNodes(n.Nodes) : Enumerable.Empty<TreeListNode>()));

        internal bool RaiseBeforeExpand(TreeListNode node)
        {
            var e = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, e);
            return e.CanExpand;
        }

        /// <summary>The user's check: toggles the node between checked and unchecked, as the handlers allow.</summary>
        private void UserCheck(TreeListNode node, CheckState state)
        {
            var e = new CheckNodeEventArgs(node, node.CheckState, state);
            BeforeCheckNode?.Invoke(this, e);
            if (e.CanCheck)
            {
                node.SetCheckState(e.State);
                AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
            }
            RefreshRows();
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (!filling && checkColumn != null && e.ColumnIndex == checkColumn.Index && e.RowIndex >= 0 && Rows[e.RowIndex].Tag is TreeListNode node)
            {
                object value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                UserCheck(node, value is CheckState state ? state : value is bool b && b ? CheckState.Checked : CheckState.Unchecked);
            }
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (checkColumn != null && e.ColumnIndex == checkColumn.Index && e.RowIndex >= 0 && Rows[e.RowIndex].Tag is TreeListNode node)
                Rows[e.RowIndex].Cells[e.ColumnIndex].Value = node.Checked ? CheckState.Unchecked : CheckState.Checked;
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && Rows[e.RowIndex].Tag is TreeListNode node && node.HasChildren)
                node.Expanded = !node.Expanded;
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (!filling)
                SetFocused(CurrentRow?.Tag as TreeListNode);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || !(Rows[e.RowIndex].Tag is TreeListNode node) || !(Columns[e.ColumnIndex] is TreeListColumn column))
                return;
            // The tree is imitated as text: three spaces per level and a "+ " or "- " before the
            // first column's value. DevExpress draws the indents and expand buttons instead.
            if (column == TreeColumns.FirstOrDefault())
                e.Value = new string(' ', 3 * node.Level) + (node.HasChildren ? (node.Expanded ? "- " : "+ ") : "  ") + e.Value;
            var style = new GetCustomNodeCellStyleEventArgs(node, column);
            NodeCellStyle?.Invoke(this, style);
            // Only the back and fore colours of the handler's appearance are applied here.
            // DevExpress also uses its other settings, such as the font.
            if (!style.Appearance.BackColor.IsEmpty)
                e.CellStyle.BackColor = style.Appearance.BackColor;
            if (!style.Appearance.ForeColor.IsEmpty)
                e.CellStyle.ForeColor = style.Appearance.ForeColor;
        }

        /// <summary>
        /// A cell of a column with an editor (ColumnEdit) is edited in that editor, laid over the
        /// cell; leaving it writes the text into the node.
        /// </summary>
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            if (!(Columns[e.ColumnIndex] is TreeListColumn column) || !(Rows[e.RowIndex].Tag is TreeListNode node))
                return;
            e.Cancel = true;
            Control editor = column.OptionsColumn.AllowEdit ? column.ColumnEdit?.CreateCellEditor() : null;
            if (editor == null)
                return;
            CloseEditor();
            editor.Text = Convert.ToString(node.GetValue(column));
            column.ColumnEdit.AttachCellEditor(editor);
            editor.Bounds = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            editor.Leave += (s, a) =>
            {
                // The editor's text is written back as a string. A DevExpress in-place editor
                // hands back its edit value in that editor's own type.
                node.SetValue(column, editor.Text);
                CloseEditor();
            };
            activeEditor = editor;
            Controls.Add(editor);
            editor.Focus();
        }

        private void CloseEditor()
        {
            Control editor = activeEditor;
            activeEditor = null;
            if (editor != null)
            {
                Controls.Remove(editor);
                editor.Dispose();
            }
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListCellToolTipInfo
    {
        public TreeListCellToolTipInfo(TreeListNode node, TreeListColumn column, object obj)
        {
            Node = node;
            Column = column;
            Object = obj;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Object { get; }

        public override bool Equals(object obj) => obj is TreeListCellToolTipInfo o && o.Node == Node && o.Column == Column;

        public override int GetHashCode() => (Node?.GetHashCode() ?? 0) ^ (Column?.GetHashCode() ?? 0);
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, String }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList treeList;
        private readonly TreeListNode parent;
        internal readonly List<TreeListNode> List = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            this.treeList = treeList;
            this.parent = parent;
        }

        public int Count => List.Count;
        public TreeListNode this[int index] => List[index];
        public TreeListNode FirstNode => List.FirstOrDefault();

        /// <summary>Adds a node with these values (an object[] in column order) to this collection (under its node, or at the top level).</summary>
        public TreeListNode Add(object nodeData) => treeList.AppendNode(nodeData, parent);

        public void Clear()
        {
            List.Clear();
            treeList.RefreshRows();
        }

        public IEnumerator<TreeListNode> GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TreeListNode
    {
        private readonly object[] values;
        private bool expanded;
        private bool hasChildren;
        private CheckState checkState;

        internal TreeListNode(TreeList treeList, TreeListNode parent, object[] values)
        {
            TreeList = treeList;
            ParentNode = parent;
            this.values = new object[Math.Max(values.Length, treeList.TreeColumns.Count)];
            values.CopyTo(this.values, 0);
            Nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public int StateImageIndex { get; set; }
        public int ImageIndex { get; set; }

        public bool Selected
        {
            get { return TreeList.Selection.Contains(this); }
            set
            {
                if (!value)
                    TreeList.Selection.Remove(this);
                else if (!Selected)
                    TreeList.Selection.Add(this);
            }
        }

        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;

        public TreeListNode Next
        {
            get
            {
                TreeListNodes siblings = ParentNode?.Nodes ?? TreeList.Nodes;
                int index = siblings.List.IndexOf(this);
                return index + 1 < siblings.Count ? siblings[index + 1] : null;
            }
        }

        /// <summary>True when the node has child nodes or is told it has (to show its expand button before they are made).</summary>
        public bool HasChildren
        {
            get { return hasChildren || Nodes.Count > 0; }
            set { hasChildren = value; TreeList.RefreshRows(); }
        }

        /// <summary>Expanding raises BeforeExpand first (where children may be made); a handler can refuse it.</summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (value == expanded || (value && !TreeList.RaiseBeforeExpand(this)))
                    return;
                expanded = value;
                TreeList.RefreshRows();
            }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { SetCheckState(value); TreeList.RefreshRows(); }
        }

        public bool Checked
        {
            get { return checkState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        internal void SetCheckState(CheckState state) => checkState = state;

        /// <summary>The value of a column (the column, its field name or its position).</summary>
        public object GetValue(object column)
        {
            int index = IndexOf(column);
            return index >= 0 && index < values.Length ? values[index] : null;
        }

        public void SetValue(object column, object value)
        {
            int index = IndexOf(column);
            if (index < 0 || index >= values.Length)
                return;
            values[index] = value;
            TreeList.RefreshRows();
        }

        private int IndexOf(object column)
        {
            IList<TreeListColumn> columns = TreeList.TreeColumns;
            if (column is int position)
                return position;
            if (column is TreeListColumn c)
                return columns.IndexOf(c);
            string name = column as string;
            return columns.ToList().FindIndex(x => x.FieldName == name || x.Name == name);
        }
    }
}
