/*
 * Shows a three-level tree of channel sources, their categories and their channels, where the user
 * ticks channels. The ticked set is kept in SelectedChannels, which callers fill before the form
 * is shown and read back afterwards. Only source roots are built up front; category and channel
 * nodes are created on demand in treeList1_BeforeExpand, and each node's check state is worked out
 * from SelectedChannels, so the set outlives node rebuilds. treeList1_AfterCheckNode keeps the set
 * and the parent check states in step when a node is ticked. The editor handlers write precision
 * and limit edits straight to ChannelManager for the focused channel and every channel of the same
 * source channel.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using DORLATIX.Channels;
using System.Resources;
using DORLATIX.Localization;
using DevExpress.XtraEditors.Repository;
using Microsoft.Win32;
using DORLATIX.Devices;
using DevExpress.Utils;

namespace DORLATIX.Suite.SharedForms
{
    public partial class FormChannelSelect : XtraForm
    {
        /// <summary>
        /// Rebuilt on every InitializeRoots call; expand and check handlers query it for categories
        /// and channels, so they see the same list the roots were built from.
        /// </summary>
        SortedChannelCollection Channels;        
        /// <summary>
        /// Chooses between logged and non-logged channels when ShowAll is off. It is read only in
        /// InitializeRoots, so it must be set before the form is shown, or the tree must be rebuilt
        /// afterwards.
        /// </summary>
        public bool ShowLoggedChans;
        /// <summary>
        /// Holds the selection, apart from whatever nodes exist at the moment. Tree check states
        /// are derived from it, so a collapsed category or a source that was never expanded still
        /// keeps its selected channels.
        /// </summary>
        readonly HashSet<ChannelID> SelectedChannels = new HashSet<ChannelID>();
        /// <summary>
        /// Used only to compare stored limits against double.MinValue and double.MaxValue. Near
        /// those magnitudes adjacent doubles are far more than 1e-10 apart, so in practice only the
        /// exact sentinel value passes the test.
        /// </summary>
        private readonly double TOLERANCE = 1e-10;

        /// <summary>
        /// Default form constructor
        /// </summary>
        public FormChannelSelect()
        {
            InitializeComponent();
            LocalizeComponent();
            
        }

        /// <summary>
        /// Stores a source type filter, which is passed to every SortedChannelCollection built by
        /// InitializeRoots.
        /// </summary>
        public FormChannelSelect(DORLATIX.Channels.SourceTypeID typeFilter) : this()
        {
            TypeFilter = typeFilter;
        }

        /// <summary>
        /// Null when the parameterless constructor is used. Being get-only, it can be set only in a
        /// constructor.
        /// </summary>
        public SourceTypeID? TypeFilter { get; }

        /// <summary>
        /// Backed by the "Show All" check box, so the UI and the property cannot disagree.
        /// </summary>
        public bool ShowAll
        {
            get
            {
                return checkEdit1.Checked;
            }

            // Setting the value rebuilds the tree, because the chosen channel mode changes which
            // channels are listed. Expanded nodes collapse, but SelectedChannels is kept.
            set
            {
                checkEdit1.Checked = value;
                InitializeRoots();
            }
        }

        /// <summary>
        /// Replaces the whole selection (duplicates collapse in the set) and rebuilds the roots so
        /// their check states reflect it.
        /// </summary>
        public void SetSelectedChannels(IEnumerable<ChannelID> ids)
        {
            SelectedChannels.Clear();
            foreach (var c in ids)
            {
                SelectedChannels.Add(c);
            }
            InitializeRoots();
        }

        /// <summary>
        /// Returns a new list, so the caller's copy does not change with later ticks and cannot
        /// alter the form's set.
        /// </summary>
        public IEnumerable<ChannelID> GetSelectedChannels()
        {
            return SelectedChannels.ToList();
        }
        /// <summary>
        /// Runs right after InitializeComponent, so these captions and tooltips replace the ones
        /// set by the designer, including the "Default Channel" column, which is relabelled "Always
        /// Logged".
        /// </summary>
        private void LocalizeComponent()
        {
            // Localization form UI components
            this.Autolocalize().Autosize();
            
            treeListColumnChannel.Caption = "Channel Name".Localize();
            treeListColumnIndex.Caption = "Index".Localize();
            treeListColumnDefaultChannel.Caption = "Always Logged".Localize();
            treeListColumnSelectedOnGauge.Caption =("Selected on Gauge").Localize();
            treeListColumnLeases.Caption = ("Number of Leases").Localize();

            treeListColumnLeases.ToolTip = "ColumnLeasesInfo".Localize();
            treeListColumnSelectedOnGauge.ToolTip = "ColumnSelectedOnGaugeInfo".Localize();
            treeListColumnIndex.ToolTip = "ColumnIndexInfo".Localize();
            treeListColumnDefaultChannel.ToolTip = "ColumnDefaultChannelInfo".Localize();
            treeListColumnChannel.ToolTip = "ColumnNameInfo".Localize();
        }
        
      
        private void FormChannelSelect_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The tree is first filled here rather than in the constructor, so ShowLoggedChans,
        /// ShowAll and SetSelectedChannels calls made before showing take effect.
        /// </summary>
        private void FormChannelSelect_Shown(object sender, EventArgs e)
        {
            
            InitializeRoots();
        }

        private void FormChannelSelect_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        public void ExpandAll()
        {
            treeList1.ExpandAll();
        }

        public void CollapseAll()
        {
            treeList1.CollapseAll();
        }

        /// <summary>
        /// Expanding each root triggers treeList1_BeforeExpand, which creates that source's
        /// category nodes.
        /// </summary>
        public void ExpandRoots()
        {
            foreach (TreeListNode node in treeList1.Nodes)
            {
                node.Expanded = true;
            }
        }

        /// <summary>
        /// Rebuilds only the top level. Between BeginUpdate and EndUpdate the tree does not repaint
        /// for each added node.
        /// </summary>
        void InitializeRoots()
        {
            treeList1.BeginUpdate();
            treeList1.ClearNodes();

            // ShowAll takes priority. For example, with ShowAll true and ShowLoggedChans true, all
            // channels are listed regardless of log status.
            if (ShowAll)
            {
                Channels = new SortedChannelCollection(ChannelMode.AvailibleRegardlessOfLogStatus, TypeFilter); //show ALL channels, regardless of log status 
            }
            else if (ShowLoggedChans)
            {
                Channels = new SortedChannelCollection(ChannelMode.Logged, TypeFilter); //show ONLY logged channels 
            }
            else
            {
                Channels = new SortedChannelCollection(ChannelMode.AvailibleNonLogged, TypeFilter); //show ONLY non-logged channels 
            }


            // HasChildren gives each root an expand button without creating children. The children
            // are added in treeList1_BeforeExpand when the node is opened. State image 0 is the
            // folder image from imageCollection1.
            foreach (var source in Channels.GetSourceNames())
            {
                var sourceRoot = treeList1.Nodes.Add(new object[] { source });
                sourceRoot.Tag = source;
                sourceRoot.StateImageIndex = 0;
                sourceRoot.HasChildren = true;
                sourceRoot.Expanded = false;
                UpdateRootNodeCheckState(sourceRoot, source);
            }
            
            treeList1.EndUpdate();
        }

        /// <summary>
        /// Maps the source's aggregate selection to the tri-state check box: None is unchecked,
        /// Some is indeterminate and All is checked.
        /// </summary>
        private void UpdateRootNodeCheckState(TreeListNode sourceNode, string sourceName)
        {
            SelectionState rootSelectionState = this.IsSourceSelected(sourceName);
            switch (rootSelectionState)
            {
                case SelectionState.None:
                    sourceNode.CheckState = CheckState.Unchecked;
                    break;
                case SelectionState.Some:
                    sourceNode.CheckState = CheckState.Indeterminate;
                    break;
                case SelectionState.All:
                    sourceNode.CheckState = CheckState.Checked;
                    break;
            }
        }

        /// <summary>
        /// Applies the same mapping as UpdateRootNodeCheckState, but for one category, using
        /// IsCategorySelected.
        /// </summary>
        private void UpdateCategoryNodeCheckState(TreeListNode categoryNode, string sourceName, string categoryName)
        {
            SelectionState SelectionState = this.IsCategorySelected(sourceName, categoryName);
            switch (SelectionState)
            {
                case SelectionState.None:
                    categoryNode.CheckState = CheckState.Unchecked;
                    break;
                case SelectionState.Some:
                    categoryNode.CheckState = CheckState.Indeterminate;
                    break;
                case SelectionState.All:
                    categoryNode.CheckState = CheckState.Checked;
                    break;
            }
        }

        /// <summary>
        /// Counts how many of the category's channel IDs are in SelectedChannels.
        /// </summary>
        private SelectionState IsCategorySelected(string sourceName, string categoryName)
        {
            SelectionState result;
            var channelIDsForCategory = this.Channels[sourceName][categoryName];

            int selectedCount = 0;

            foreach (ChannelID id in channelIDsForCategory)
            {
                if (SelectedChannels.Contains(id))
                {
                    selectedCount++;
                }
            }

            // Example: a category with 3 channels and 2 selected gives Some, and 3 selected gives
            // All. An empty category gives None, because its count stays 0.
            if (selectedCount == 0)
            {
                result = SelectionState.None;
            }
            else if (selectedCount < channelIDsForCategory.Count)
            {
                result = SelectionState.Some;
            }
            else
            {
                result = SelectionState.All;
            }

            return result;
        }

        /// <summary>
        /// Folds the category states together. Any category with a selection makes the result at
        /// least Some, and only when no category is None or Some does it become All.
        /// </summary>
        private SelectionState IsSourceSelected(string sourceName)
        {
            SelectionState sourceSelectionState = SelectionState.None;
            // Starts true, so a source with no categories at all reports All.
            bool allCategoriesAllSelected = true;

            foreach (string category in Channels.GetCategories(sourceName))
            {
                var categorySelectionState = this.IsCategorySelected(sourceName, category);

                switch (categorySelectionState)
                {
                    case SelectionState.None:
                        {
                            allCategoriesAllSelected = false;
                        }
                        break;
                    // A partly selected category rules out All and guarantees at least Some.
                    case SelectionState.Some:
                        {
                            allCategoriesAllSelected = false;

                            sourceSelectionState = SelectionState.Some;
                        }
                        break;
                    // A fully selected category gives Some for now. The check after the loop
                    // raises this to All if every other category was also fully selected.
                    case SelectionState.All:
                        {
                            sourceSelectionState = SelectionState.Some;
                        }
                        break;
                }
            }

            // Example: categories A (All) and B (None) give Some. A (All) and B (All) give All.
            if (allCategoriesAllSelected)
            {
                sourceSelectionState = SelectionState.All;
            }

            return sourceSelectionState;
        }



        private void treeList1_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
        }

        private void treeList1_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {

        }


        /// <summary>
        /// Handles three kinds of node, told apart by their tag and depth. A leaf is tagged with a
        /// ChannelID. A root has no parent and is tagged with the source name. A category has a
        /// parent and is tagged with the category name.
        /// </summary>
        private void treeList1_AfterCheckNode(object sender, NodeEventArgs e)
        {
            // Detached while this handler changes other nodes' check states, so that any check
            // events caused by those changes are not handled here. It is re-attached at the end of
            // the method.
            treeList1.AfterCheckNode -= treeList1_AfterCheckNode;

            //Node is a Channel
            if (e.Node.Tag is ChannelID)
            {
                // A channel leaf changes only its own membership in the set. The category and
                // source states are then recomputed from the set.
                if (e.Node.Checked)
                {
                    SelectedChannels.Add(e.Node.Tag as ChannelID);
                }
                else
                {
                    SelectedChannels.Remove(e.Node.Tag as ChannelID);
                }

                //Cascade Check state up the tree.
                var sourceNode = e.Node.ParentNode.ParentNode;
                // Leaves always sit two levels below a root (source, then category, then channel),
                // so the parent is the category and the grandparent is the source.
                var categoryNode = e.Node.ParentNode;
                this.UpdateCategoryNodeCheckState(categoryNode, sourceNode.Tag as string, categoryNode.Tag as string);
                this.UpdateRootNodeCheckState(sourceNode, sourceNode.Tag as string);

            }
            else
            {
                //Node is a Root
                if (e.Node.ParentNode == null)
                {
                    // The selection is updated from the Channels data, not from the child nodes,
                    // so channels in categories that were never expanded are still added or
                    // removed.
                    var sourceName = e.Node.Tag as string;

                    foreach (var category in Channels.GetCategories(sourceName))
                    {
                        // This is null when the root was never expanded, because category nodes
                        // exist only after treeList1_BeforeExpand has run.
                        TreeListNode categoryNode = e.Node.Nodes.FirstOrDefault( (n) => { return (n.Tag as string) == category; } );

                        foreach (ChannelID id in Channels.GetChannels(sourceName, category))
                        {
                            //Update channel node too
                            if (categoryNode != null)
                            {
                                // Leaf nodes exist only for categories that have been expanded.
                                // Categories not yet built pick up their state from
                                // SelectedChannels when they are next expanded.
                                var leafNode = categoryNode.Nodes.FirstOrDefault( (n) => { return n.Tag as ChannelID == id; } );
                                if (leafNode != null)
                                {
                                    if (e.Node.Checked)
                                    {
                                        leafNode.Checked = true;
                                    }
                                    else
                                    {
                                        leafNode.Checked = false;
                                    }
                                }
                            }


                            if (e.Node.Checked)
                            {
                                SelectedChannels.Add(id);
                            }
                            else
                            {
                                SelectedChannels.Remove(id);
                            }
                        }

                        if (categoryNode != null)
                        {
                            UpdateCategoryNodeCheckState(categoryNode, sourceName, category);
                        }
                    }
                }
                else
                //Node is a category
                {

                    // For a category node, the parent is the source root, whose tag holds the
                    // source name.
                    var rootTag = e.Node.ParentNode.Tag as string;
                    var categoryTag = e.Node.Tag as string;
                    foreach (ChannelID id in Channels.GetChannels(rootTag, categoryTag))
                    {
                        //Update channel node too
                        if (e.Node.Expanded)
                        {
                            // Only an expanded category is sure to have its leaf nodes built. A
                            // collapsed one rebuilds its leaves from SelectedChannels the next
                            // time it opens.
                            var nodeCandidate = e.Node.Nodes.First((n) => { return n.Tag as ChannelID == id; });

                            if (e.Node.Checked)
                            {
                                nodeCandidate.CheckState = CheckState.Checked;
                            }
                            else
                            {
                                nodeCandidate.CheckState = CheckState.Unchecked;
                            }
                        }

                        //Update if selected
                        if (e.Node.Checked)
                        {
                            SelectedChannels.Add(id);
                        }
                        else
                        {
                            SelectedChannels.Remove(id);
                        }
                    }

                    //Root is selected by virtue of category being selected too
                    UpdateRootNodeCheckState(e.Node.ParentNode, rootTag);

                }

             
            }
            

            // Re-attaches the handler detached at the start, so the next check made by the user is
            // handled again.
            treeList1.AfterCheckNode += treeList1_AfterCheckNode;
        }

        
      

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Always cancels the popup by setting e.Cancel, whether or not a channel node is focused.
        /// </summary>
        private void repositoryItemCheckedComboBoxEdit1_QueryPopUp(object sender, CancelEventArgs e)
        {
            
            var n = treeList1.FocusedNode;

            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    //If it's a leaf node
                    var info = ChannelManager.GetChannelInfo(n.Tag as ChannelID);
                }
            }
            e.Cancel = true;
        }

        private void repositoryItemCheckedComboBoxEdit1_Popup(object sender, EventArgs e)
        {
            
        }

      

        /// <summary>
        /// Passes the box state through the ShowAll setter so the tree is rebuilt for the new
        /// channel mode.
        /// </summary>
        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            ShowAll = checkEdit1.Checked;
        }

        /// <summary>
        /// Shows the two localized help texts in one message box. Setting e.Cancel stops WinForms
        /// from entering its default help-cursor mode.
        /// </summary>
        private void FormChannelSelect_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            XtraMessageBox.Show("ChannelSelectHelp1".Localize() + "\r\n" + "ChannelSelectHelp2".Localize(),"Help".Localize() , MessageBoxButtons.OK, MessageBoxIcon.Information);
            e.Cancel = true;
        }

        /// <summary>
        /// Clears the visible check boxes and the underlying set. Clearing the set also deselects
        /// channels whose nodes were never built.
        /// </summary>
        private void simpleButtonUncheckAll_Click(object sender, EventArgs e)
        {
            treeList1.UncheckAll();
            //Clearing all checked nodes, obliterates all channels selected
            SelectedChannels.Clear();
        }

        /// <summary>
        /// Supplies a tooltip only when the pointer is over a cell of the channel name column on a
        /// channel leaf. The text is that channel's Description from ChannelManager.
        /// </summary>
        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (!(e.SelectedControl is TreeList)) return;

            // Works out which node and column are under the mouse position reported by the tooltip
            // controller.
            TreeListHitInfo hitInfo = ((TreeList)e.SelectedControl).CalcHitInfo(e.ControlMousePosition);
            if (hitInfo.HitInfoType == HitInfoType.Cell)
            {
                object toolTipObject = new TreeListCellToolTipInfo(hitInfo.Node, hitInfo.Column, null);

                // The column is matched by its designer Name, not by its caption, which is
                // localized.
                if (hitInfo.Column.Name == "treeListColumnChannel")
                {
                    if ((hitInfo.Node.Tag is ChannelID))
                    {
                        string text = ChannelManager.GetChannelInfo(hitInfo.Node.Tag as ChannelID).Description;
                        e.Info = new ToolTipControlInfo(toolTipObject, text);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a new precision to the focused channel's supported-channel entry, then to every
        /// available channel of the same source type and source channel.
        /// </summary>
        private void repositoryItemSpinEditPrecision_EditValueChanged(object sender, EventArgs e)
        {
            var n = treeList1.FocusedNode;

            // The cast from decimal to int truncates, so 2.7 becomes 2. The designer caps the spin
            // editor's maximum at 6.
            int newValue = (int) (sender as SpinEdit).Value;
        
            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    ChannelID chaId = n.Tag as ChannelID;
                    ChannelManager.SetSupportedChanPrecision(chaId, newValue);

                    //Update precision on all channels that are instances of this channel
                    var channels = ChannelManager.GetAvailibleChannelIDs(chaId.SourceType, chaId.SourceChannel); 
                    foreach (var c in channels)
                    {
                         ChannelManager.SetChannelPrecision(c, newValue);
                    }
                }
            }
        }
       

        /// <summary>
        /// Writes the minimum allowed value for the focused channel and for every channel sharing
        /// its source type and source channel.
        /// </summary>
        private void repositoryItemTextEditMinAllowed_EditValueChanged(object sender, EventArgs e)
        {
            var n = treeList1.FocusedNode;

            // An empty box stores double.MinValue. treeList1_BeforeExpand shows that value back as
            // a blank cell.
            double newValue =  double.MinValue;

            try
            {
                if ((  sender as TextEdit).Text != string.Empty)
                {
                    newValue = Convert.ToDouble((  sender as TextEdit).Text);
                }
            }
            catch
            {
                // On text that does not parse, an error is shown and nothing is stored.
                XtraMessageBox.Show("NumericValue".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    ChannelID chaId = n.Tag as ChannelID;
                    ChannelManager.SetSupportedChanMinAllowed(chaId, newValue);

                    //Update min allowed on all channels that are instances of this channel
                    var channels = ChannelManager.GetAvailibleChannelIDs(chaId.SourceType, chaId.SourceChannel);
                    foreach (var c in channels)
                    {
                        ChannelManager.SetChannelMinAllowed(c, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the min, max and preferred min and max editors. Parsing is used only as a
        /// test, and the parsed value is discarded.
        /// </summary>
        private void repositoryItemTextEdit_Validating(object sender, CancelEventArgs e)
        {
            //Don't allow non-numeric entries
            try
            {
                
                // Empty text, a lone "-" and a lone "." pass validation without parsing. Any other
                // text must parse as a double.
                if ((  sender as TextEdit).Text != string.Empty && ((  sender as TextEdit).Text != "-" && ((  sender as TextEdit).Text != ".")))
                {
                    Double d = Convert.ToDouble((  sender as TextEdit).Text);
                   
                }
            }
            catch
            {
                // Cancelling validation marks the editor's value as invalid, so the entry is not
                // accepted.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Mirrors the minimum handler, with double.MaxValue standing for an empty box and the
        /// result written through the max-allowed setters.
        /// </summary>
        private void repositoryItemTextEditMaxAllowed_EditValueChanged(object sender, EventArgs e)
        {
            var n = treeList1.FocusedNode;

            // Example: clearing the box stores double.MaxValue, which treeList1_BeforeExpand then
            // shows as a blank Max Allowed cell.
            double newValue = double.MaxValue;

            try
            {
                if ((  sender as TextEdit).Text != string.Empty)
                {
                    newValue = Convert.ToDouble((  sender as TextEdit).Text);
                }
            }
            catch
            {
                XtraMessageBox.Show("Invalid Entry".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    ChannelID chaId = n.Tag as ChannelID;
                    ChannelManager.SetSupportedChanMaxAllowed(chaId, newValue);

                    //Update max allowed on all channels that are instances of this channel
                    var channels = ChannelManager.GetAvailibleChannelIDs(chaId.SourceType, chaId.SourceChannel);
                    foreach (var c in channels)
                    {
                        ChannelManager.SetChannelMaxAllowed(c, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the minimum-allowed handler, but it writes the preferred minimum, using
        /// double.MinValue for an empty box.
        /// </summary>
        private void repositoryItemTextEditPreferedMin_EditValueChanged(object sender, EventArgs e)
        {
            var n = treeList1.FocusedNode;

            double newValue = double.MinValue;

            try
            {
                if ((  sender as TextEdit).Text != string.Empty)
                {
                    newValue = Convert.ToDouble((  sender as TextEdit).Text);
                }
            }
            catch
            {
                XtraMessageBox.Show("Invalid Entry".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    ChannelID chaId = n.Tag as ChannelID;
                    ChannelManager.SetSupportedChanPreferedMin(chaId, newValue);

                    //Update preferred min on all channels that are instances of this channel
                    var channels = ChannelManager.GetAvailibleChannelIDs(chaId.SourceType, chaId.SourceChannel);
                    foreach (var c in channels)
                    {
                        ChannelManager.SetChannelPreferedMin(c, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the maximum-allowed handler, but it writes the preferred maximum, using
        /// double.MaxValue for an empty box.
        /// </summary>
        private void repositoryItemTextEditPreferedMax_EditValueChanged(object sender, EventArgs e)
        {
            var n = treeList1.FocusedNode;

            double newValue = double.MaxValue;

            try
            {
                if ((  sender as TextEdit).Text != string.Empty)
                {
                    newValue = Convert.ToDouble((  sender as TextEdit).Text);
                }
            }
            catch
            {
                XtraMessageBox.Show("Invalid Entry".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (n != null)
            {
                if (n.Tag is ChannelID)
                {
                    ChannelID chaId = n.Tag as ChannelID;
                    ChannelManager.SetSupportedChanPreferedMax(chaId, newValue);

                    //Update preferred max on all channels that are instances of this channel
                    var channels = ChannelManager.GetAvailibleChannelIDs(chaId.SourceType, chaId.SourceChannel);
                    foreach (var c in channels)
                    {
                        ChannelManager.SetChannelPreferedMax(c, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Builds children on demand. Expanding a root creates its category nodes, and expanding a
        /// category creates its channel leaves. Existing children are cleared first, so every
        /// expand rebuilds from Channels and SelectedChannels.
        /// </summary>
        private void treeList1_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Detached so that the check states set on the new nodes are not handled as user
            // ticks.
            treeList1.AfterCheckNode -= treeList1_AfterCheckNode;

            treeList1.BeginUpdate();
            //Root to category
            if (e.Node.ParentNode == null)
            {
                // Clearing before adding keeps a re-expanded root from holding duplicate
                // categories.
                e.Node.Nodes.Clear();
                var source = e.Node.Tag as string;
                var categories = Channels.GetCategories(source);

                foreach (var category in categories)
                {
                    var node = treeList1.AppendNode(new object[] { category }, e.Node);
                    node.Tag = category;
                    node.StateImageIndex = 0;
                    node.HasChildren = true;
                    this.UpdateCategoryNodeCheckState(node, source, category);
                    //A single category is expanded right away
                    if (categories.Count() == 1)
                    {
                        // Opening the only category at once triggers this handler again for that
                        // category, which fills in its channel leaves.
                        node.Expanded = true;
                    }
                }

            }
            else //Category to channel
            {
                var category = e.Node.Tag as string;
                var source = e.Node.ParentNode.Tag as string;
                e.Node.Nodes.Clear();

                foreach (ChannelID cId in Channels.GetChannels(source, category))
                {
                    ChannelInfo info = ChannelManager.GetChannelInfo(cId);

                    bool alwaysLogged = info.AlwaysLogged;
                    string precision = info.Precision.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    string maxAllowed = info.MaxAllowed.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    // A stored double.MaxValue or double.MinValue means "no limit" and is shown as
                    // an empty cell. The edit handlers turn an empty cell back into the same
                    // value.
                    if (Math.Abs(info.MaxAllowed - double.MaxValue) < TOLERANCE)
                    {
                        //If system max value, and extreme number is unknown, this column is likely not supported and will be blank
                        maxAllowed = string.Empty;
                    }
                    string minAllowed = info.MinAllowed.ToString(System.Globalization.CultureInfo.CurrentCulture);

                    if (Math.Abs(info.MinAllowed - double.MinValue) < TOLERANCE)
                    {
                        //If system min value, and extreme number is unknown, this column is likely not supported and will be blank
                        minAllowed = string.Empty;
                    }

                    string preferedMax = info.PreferredMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    if (Math.Abs(info.PreferredMax - double.MaxValue) < TOLERANCE)
                    {
                        //If system max value, and extreme number is unknown, this column is likely not supported and will be blank
                        preferedMax = string.Empty;
                    }
                    string preferedMin = info.PreferredMin.ToString(System.Globalization.CultureInfo.CurrentCulture);

                    if (Math.Abs(info.PreferredMin - double.MinValue) < TOLERANCE)
                    {
                        //If system min value, and extreme number is unknown, this column is likely not supported and will be blank
                        preferedMin = string.Empty;
                    }
                    // Lease data comes live from ChannelManager at each expand, so reopening a
                    // category refreshes these columns.
                    bool leasedOnGauge = ChannelManager.IsLeasedByGauge(cId);
                    int leaseCount = ChannelManager.GetLeaseCount(cId);

                    // The value order must match the tree's column order in the designer: name,
                    // default channel, index, leases, selected on gauge, precision, min, max,
                    // preferred min and preferred max.
                    object[] objs = {info.Name, alwaysLogged, cId.SourceIndex, leaseCount, leasedOnGauge, precision, minAllowed, maxAllowed, preferedMin, preferedMax};

                    // The third argument becomes the node's Tag. The tag being a ChannelID is how
                    // the other handlers recognize a leaf.
                    var leafNode = treeList1.AppendNode(objs, e.Node, cId);
                    
                   
                    // Each leaf's check state comes from the selection set, not from the parent's
                    // check box.
                    leafNode.Checked = SelectedChannels.Contains(cId);
                }
            }
            
            
            treeList1.EndUpdate();
            // Removing before adding leaves exactly one subscription, even if a nested expand
            // already re-attached the handler.
            treeList1.AfterCheckNode -= treeList1_AfterCheckNode;
            treeList1.AfterCheckNode += treeList1_AfterCheckNode;

        }

        private void treeList1_NodeChanged(object sender, NodeChangedEventArgs e)
        {
             
        }

        /// <summary>
        /// Aggregate selection of a category or source, where None means no channels selected, Some
        /// means a mix and All means every channel selected.
        /// </summary>
        private enum SelectionState
        {
            None,
            Some,
            All
        }
        
    }

    
}
