/*
 * Lets the user pick one channel through three linked lists: source, then category, then channel.
 * On load, LoadChannels gathers channel ids according to Mode, drops any that FilterChannel
 * handlers reject, and builds a SortedChannelCollection with the Filter and Exclude source types.
 * PopulateSources then fills the sources; each source change refills the categories, and each
 * category change refills the channels. Picking a channel sets SelectedChannel, which raises
 * ChannelSelected, while the populating and updatingVisual flags keep refills done in code from
 * reporting. UpdateVisualSelection finally moves the lists to InitialChannel, and a search box
 * narrows the sources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Utils;
using static DORLATIX.Utils.StringFunctions;

namespace DORLATIX.Controls.DevX
{
    using Channel = Channels.Channel;

    /// <summary>
    /// Carries the id handed to SelectedChannel's setter, which may be null when the selection is
    /// cleared.
    /// </summary>
    public class ChannelSelectedEventArgs : EventArgs
    {
        public ChannelID ID { get; set; } = null;
    }

    /// <summary>
    /// One instance is built per candidate id in LoadChannels; a handler clears Accept to drop that
    /// id.
    /// </summary>
    public class FilterChannelEventArgs : EventArgs
    {
        public ChannelID ID { get; private set; } = null;
        /// <summary>
        /// Defaults to true, so a handler that leaves it alone keeps the channel.
        /// </summary>
        public bool Accept { get; set; } = true;
        public FilterChannelEventArgs(ChannelID id)
        {
            ID = id;
        }
    }

    /// <summary>
    /// Exposes the chosen channel through SelectedChannel and ChannelSelected, and a double-click
    /// on a listed channel through ItemDoubleClick.
    /// </summary>
    public class SingleChannelSelectControl : XtraUserControl {
        /// <summary>
        /// Raised once per candidate id in LoadChannels, which runs when the control loads;
        /// subscribe before then for it to take effect.
        /// </summary>
        public event FilterChannelHandler FilterChannel;

        /// <summary>
        /// Delegates to the main constructor with null for both Filter and Exclude.
        /// </summary>
        public SingleChannelSelectControl() : this(null, null)
        {
        }
        /// <summary>
        /// Filter and Exclude are stored before InitializeComponent and handed to
        /// SortedChannelCollection when the channels load.
        /// </summary>
        public SingleChannelSelectControl(SourceTypeID? filter, SourceTypeID? exclude)
        {
            Filter = filter;
            Exclude = exclude;
            InitializeComponent();
        }

        /// <summary>
        /// Private and set only by the constructor, so both are fixed before the channels load.
        /// </summary>
        SourceTypeID? Filter { get; set; }
        SourceTypeID? Exclude { get; set; }

        /// <summary>
        /// Raised with EventArgs.Empty, so the clicked item is not passed on.
        /// </summary>
        public event EventHandler ItemDoubleClick;
        public event ChannelSelectedHandler ChannelSelected;

        /// <summary>
        /// Read by UpdateVisualSelection; null or an unsupported channel leaves the selection made
        /// by the cascade.
        /// </summary>
        public ChannelID InitialChannel { get; set; } = null;
        public ChannelID SelectedChannel
        {
            get => _SelectedChannel;
            set
            {
                // ChannelSelected fires only when the value differs by ChannelID's != operator, so
                // setting the same channel again raises nothing.
                if (value != _SelectedChannel)
                {
                    _SelectedChannel = value;
                    ChannelSelected?.Invoke(this, new ChannelSelectedEventArgs()
                    {
                        ID = value
                    });
                }
            }
        }
        /// <summary>
        /// Written only through the SelectedChannel setter, so every change goes through the event
        /// check.
        /// </summary>
        ChannelID _SelectedChannel = null;

        /// <summary>
        /// Runs at the end of Load and can be called again after InitialChannel changes; it needs
        /// the lists filled first. With no usable InitialChannel it only re-reports whatever
        /// channel is already selected.
        /// </summary>
        public void UpdateVisualSelection()
        {
            Channel channel = null;
            if (InitialChannel != null)
                channel = ChannelManager.GetSupportedChannel(InitialChannel);
            if (channel != null)
            {
                var src = channel.Info.SourceName;
                var category = channel.Info.Category;
                var name = channel.Info.Name;

                // updatingVisual stops PopulateChannels from picking the first channel, and stops
                // the channel list handler from reporting, while source and category change.
                // Setting the source refills and resets the categories, and setting the category
                // refills the channels, so only the channel matched below is reported.
                updatingVisual = true;
                imageListBoxControlSources.SelectedValue = src;
                listBoxControlCategories.SelectedValue = category;
                updatingVisual = false;
                // Matches on SourceChannel and SourceIndex only, the same key PopulateChannels
                // uses to drop duplicate entries.
                for (int ci = 0; ci < listBoxControlChannels.Items.Count; ci++)
                    if ((listBoxControlChannels.Items[ci] as DisplayChannel).ID.SourceChannel == channel.ChanID.SourceChannel && (listBoxControlChannels.Items[ci] as DisplayChannel).ID.SourceIndex == channel.ChanID.SourceIndex)
                    {
                        listBoxControlChannels.SelectedIndex = ci;
                        break;
                    }
            }
            // Reads the channel list directly, so the result is reported even when no change event
            // fired; the setter ignores a repeat of the current value.
            var selitem = listBoxControlChannels.SelectedValue as DisplayChannel;
            if (selitem != null)
                SelectedChannel = selitem.ID;
        }

        /// <summary>
        /// True only while UpdateVisualSelection sets the source and category.
        /// </summary>
        private bool updatingVisual;

        /// <summary>
        /// A channel list entry that pairs the text shown, returned by ToString, with the id
        /// reported when the entry is picked.
        /// </summary>
        private class DisplayChannel
        {
            public string DisplayText { get; set; }
            public ChannelID ID { get; set; } = null;
            public override string ToString()
            {
                return DisplayText;
            }
        }

        /// <summary>
        /// Read only in LoadChannels at load time, so set it before the control loads. A value not
        /// handled there leaves Channels null.
        /// </summary>
        public ChannelMode Mode { get; set; }

        /// <summary>
        /// Null until LoadChannels runs, and it stays null in design mode.
        /// </summary>
        SortedChannelCollection Channels;

        /// <summary>
        /// Called once from Load; it builds the id list for Mode, runs the filter event over it,
        /// and wraps the survivors in the sorted collection.
        /// </summary>
        void LoadChannels()
        {
            // Nothing is loaded in the designer.
            if (!DesignMode)
            {
                List<ChannelID> ids = null;

                switch (Mode)
                {
                    // Gathers the ids from every used file index into one list.
                    case ChannelMode.AllDevices:
                        var ilst = new List<ChannelID>();
                        foreach (byte fi in ChannelManager.GetUsedFileIndexes())
                        {
                            ilst.AddRange(ChannelManager.GetAvailibleChannelIDs(fi));
                        }
                        ids = ilst;
                        break;
                    // Same as AllDevices but over the selected file indices only.
                    case ChannelMode.SelectedDevices:
                        var slst = new List<ChannelID>();
                        foreach (byte fi in ChannelManager.GetSelectedFileIndices())
                        {
                            slst.AddRange(ChannelManager.GetAvailibleChannelIDs(fi));
                        }
                        ids = slst;
                        break;
                    case ChannelMode.SingleSelectDefaultView:
                        ids = ChannelManager.GetVisibleAvailibleChannelIDs(0xFF).ToList();
                        break;
                    case ChannelMode.AllSupportedChannels:
                        ids = ChannelManager.GetSupportedChannels().Where(c => c.IsVisible()).ToList();
                        break;
                }


                // Cleared first so that an unhandled Mode ends with null rather than an earlier
                // collection.
                Channels = null;
                if (ids != null)
                {
                    // Iterates a copy because rejected ids are removed from ids inside the loop,
                    // which would break enumeration of the list itself.
                    foreach (var id in ids.ToArray())
                    {
                        // With no subscribers every id is kept.
                        if (FilterChannel != null)
                        {
                            FilterChannelEventArgs ch = new FilterChannelEventArgs(id);
                            FilterChannel(this, ch);
                            if (!ch.Accept)
                                ids.Remove(id);
                        }
                    }
                    // Filter and Exclude are applied by the collection, after the event has had
                    // its say.
                    Channels = new SortedChannelCollection(ids, Filter, Exclude);
                }
            }
        }

        /// <summary>
        /// True only for the duration of PopulateSources.
        /// </summary>
        private bool populating;

        /// <summary>
        /// Rebuilds the source list from Channels and then selects the first source, which feeds
        /// the category and channel lists through the change handlers.
        /// </summary>
        private void PopulateSources()
        {
            // populating keeps the channel list handler from reporting channels while the source
            // selection cascades into categories and channels.
            populating = true;
            if (Channels != null)
            {
                imageListBoxControlSources.BeginUpdate();
                var oldpos = imageListBoxControlSources.SelectedValue as string;
                imageListBoxControlSources.Items.Clear();
                foreach (var source in Channels.GetSourceNames())
                    imageListBoxControlSources.Items.Add(source);
                if (oldpos != null && imageListBoxControlSources.Items.Contains(oldpos))
                    imageListBoxControlSources.SelectedItem = oldpos;
                imageListBoxControlSources.EndUpdate();
            }

            // Runs even when Channels is null, so any sources already listed are still reset to
            // the first one.
            if (imageListBoxControlSources.Items.Count > 0)
                imageListBoxControlSources.SelectedIndex = 0;

            populating = false;
        }

        /// <summary>
        /// Runs on each source change. Selecting the first category triggers PopulateChannels
        /// through SelectedIndexChanged; a source with no categories leaves the list empty.
        /// </summary>
        private void PopulateCategories()
        {
            listBoxControlCategories.BeginUpdate();
            listBoxControlCategories.Items.Clear();
            if (imageListBoxControlSources.SelectedValue is string source)
            {
                foreach (var category in Channels.GetCategories(source))
                    listBoxControlCategories.Items.Add(category);
            }
            if (listBoxControlCategories.Items.Count > 0)
                listBoxControlCategories.SelectedIndex = 0;
            listBoxControlCategories.EndUpdate();
        }

        /// <summary>
        /// Runs on each category change and lists the channels for the current source and category
        /// pair; if either is missing, the list stays empty.
        /// </summary>
        private void PopulateChannels()
        {
            listBoxControlChannels.BeginUpdate();
            listBoxControlChannels.Items.Clear();
            var source = imageListBoxControlSources.SelectedValue as string;
            var category = listBoxControlCategories.SelectedValue as string;
            if (source != null && category != null)
            {
                // Holds the ids already listed, used only for the duplicate check below.
                var l = new List<ChannelID>();

                foreach (var id in Channels.GetChannels(source, category))
                {
                    var chan = ChannelManager.GetSupportedChannel(id);
                    // Skips ids with no supported channel and any id whose SourceChannel and
                    // SourceIndex are already listed, so each channel appears once.
                    if (chan != null && !l.Any(c => c.SourceChannel == id.SourceChannel && c.SourceIndex == id.SourceIndex))
                    {
                        l.Add(id);
                        string channame = $"{chan.Info.Name}";
                        // Index 0 shows the bare name; other indexes are tagged, e.g. "Speed" at
                        // index 2 shows as "Speed [2]".
                        if (id.SourceIndex > 0)
                            channame = $"{channame} [{id.SourceIndex}]";
                        var item = new DisplayChannel()
                        {
                            DisplayText = channame,
                            ID = id
                        };
                        listBoxControlChannels.Items.Add(item);
                    }
                }

            }
            // Skipped during UpdateVisualSelection so that it can select the entry matching
            // InitialChannel instead of the first one.
            if (!updatingVisual && listBoxControlChannels.Items.Count > 0)
                listBoxControlChannels.SelectedIndex = 0;
            listBoxControlChannels.EndUpdate();
        }

        /// <summary>
        /// Copies the control's colors onto the layout table so the panel behind the lists matches
        /// them.
        /// </summary>
        private void SingleChannelSelectControl_Load(object sender, EventArgs e)
        {
            tableLayoutPanel1.BackColor = BackColor;
            tableLayoutPanel1.ForeColor = ForeColor;
            if (!DesignMode)
            {
                LoadChannels();
                PopulateSources();
                // The channel change handler was silenced during PopulateSources, so the first
                // listed channel is adopted here.
                var item = listBoxControlChannels.SelectedValue as DisplayChannel;
                if (item != null)
                    SelectedChannel = item.ID;
            }
            UpdateVisualSelection();
        }

        /// <summary>
        /// First link of the chain: a new source refills the categories.
        /// </summary>
        private void imageListBoxControlSources_SelectedValueChanged(object sender, EventArgs e)
        {
            PopulateCategories();
        }

        /// <summary>
        /// Second link: a new category refills the channels.
        /// </summary>
        private void listBoxControlCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateChannels();
        }

        /// <summary>
        /// Reports only picks the user makes; refills done in code are left to Load and
        /// UpdateVisualSelection.
        /// </summary>
        private void listBoxControlChannels_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!populating && !updatingVisual)
            {
                var item = listBoxControlChannels.SelectedValue as DisplayChannel;
                if (item != null)
                    SelectedChannel = item.ID;
            }
        }

        private void listBoxControlChannels_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 on empty space, so only double-clicks that land on an item
            // are forwarded.
            int clickIndex = listBoxControlChannels.IndexFromPoint(e.Location);
            if (clickIndex != -1)
            {
                ItemDoubleClick?.Invoke(this, EventArgs.Empty);
            }
        }

        private void textEditSourceSearch_EditValueChanged(object sender, EventArgs e)
        {
            // Treats null text as empty and ignores surrounding spaces.
            string search = textEditSourceSearch.Text?.Trim() ?? string.Empty;
            UpdateSearchResults(search);
        }

        /// <summary>
        /// Public, so callers can drive it directly; the search box calls it on every edit. It
        /// rebuilds the source list from the keys of Channels, keeping only names that contain the
        /// search text. Each time a closer match turns up, the selection moves, which refills
        /// categories and channels through the change handler.
        /// </summary>
        public void UpdateSearchResults(string searchString)
        {
            imageListBoxControlSources.BeginUpdate();
            imageListBoxControlSources.Items.Clear();
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
            // Starts at int.MaxValue so the first matching source is always selected.
            int closestSourceScore = int.MaxValue;
            if (Channels != null)
            foreach (var source in Channels)
            {
                // Case-insensitive substring match under the current UI culture; an empty search
                // keeps every source.
                if (String.IsNullOrEmpty(searchString) || cultureInfo.CompareInfo.IndexOf(source.Key, searchString, CompareOptions.IgnoreCase) >= 0)
                {
                    imageListBoxControlSources.Items.Add(source.Key);
                    // Among matching sources, the one with the smallest Levenshtein distance to
                    // the search text is selected; the strict < keeps the earlier source on a tie.
                    int levdist = StringFunctions.LevenshteinDistanceSlow(searchString, source.Key);
                    if (levdist < closestSourceScore)
                    {
                        imageListBoxControlSources.SelectedValue = source.Key;
                        closestSourceScore = levdist;
                    }
                }
            }
            imageListBoxControlSources.EndUpdate();
        }

        private IContainer components = null;
        private ImageListBoxControl imageListBoxControlSources;
        private ListBoxControl listBoxControlCategories;
        private ListBoxControl listBoxControlChannels;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupControl groupControl1;
        private GroupControl groupControl2;
        private GroupControl groupControl3;
        private TextEdit textEditSourceSearch;
        private PanelControl panelControl1;

        /// <summary>
        /// Releases components when disposing, then lets the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three equal columns (Source with its search box above the list, Category and
        /// Channel) and wires the change, double-click and search handlers. All three lists sort
        /// ascending.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageListBoxControlSources = new ImageListBoxControl();
            this.listBoxControlCategories = new ListBoxControl();
            this.listBoxControlChannels = new ListBoxControl();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupControl1 = new GroupControl();
            this.panelControl1 = new PanelControl();
            this.textEditSourceSearch = new TextEdit();
            this.groupControl2 = new GroupControl();
            this.groupControl3 = new GroupControl();
            ((ISupportInitialize)(this.imageListBoxControlSources)).BeginInit();
            ((ISupportInitialize)(this.listBoxControlCategories)).BeginInit();
            ((ISupportInitialize)(this.listBoxControlChannels)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.textEditSourceSearch.Properties)).BeginInit();
            ((ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListBoxControlSources
            // 
            this.imageListBoxControlSources.Cursor = Cursors.Default;
            this.imageListBoxControlSources.Dock = DockStyle.Fill;
            this.imageListBoxControlSources.Location = new Point(2, 51);
            this.imageListBoxControlSources.Name = "imageListBoxControlSources";
            this.imageListBoxControlSources.Size = new Size(170, 181);
            this.imageListBoxControlSources.SortOrder = SortOrder.Ascending;
            this.imageListBoxControlSources.TabIndex = 0;
            this.imageListBoxControlSources.SelectedValueChanged += new EventHandler(this.imageListBoxControlSources_SelectedValueChanged);
            // 
            // listBoxControlCategories
            // 
            this.listBoxControlCategories.Cursor = Cursors.Default;
            this.listBoxControlCategories.Dock = DockStyle.Fill;
            this.listBoxControlCategories.Location = new Point(2, 20);
            this.listBoxControlCategories.Name = "listBoxControlCategories";
            this.listBoxControlCategories.Size = new Size(170, 212);
            this.listBoxControlCategories.SortOrder = SortOrder.Ascending;
            this.listBoxControlCategories.TabIndex = 1;
            this.listBoxControlCategories.SelectedIndexChanged += new EventHandler(this.listBoxControlCategories_SelectedIndexChanged);
            // 
            // listBoxControlChannels
            // 
            this.listBoxControlChannels.Cursor = Cursors.Default;
            this.listBoxControlChannels.Dock = DockStyle.Fill;
            this.listBoxControlChannels.Location = new Point(2, 20);
            this.listBoxControlChannels.Name = "listBoxControlChannels";
            this.listBoxControlChannels.Size = new Size(172, 212);
            this.listBoxControlChannels.SortOrder = SortOrder.Ascending;
            this.listBoxControlChannels.TabIndex = 2;
            this.listBoxControlChannels.SelectedValueChanged += new EventHandler(this.listBoxControlChannels_SelectedValueChanged);
            this.listBoxControlChannels.MouseDoubleClick += new MouseEventHandler(this.listBoxControlChannels_MouseDoubleClick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.groupControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupControl2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupControl3, 2, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(542, 240);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.imageListBoxControlSources);
            this.groupControl1.Controls.Add(this.panelControl1);
            this.groupControl1.Dock = DockStyle.Fill;
            this.groupControl1.Location = new Point(3, 3);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new Size(174, 234);
            this.groupControl1.TabIndex = 3;
            this.groupControl1.Text = "Source";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.textEditSourceSearch);
            this.panelControl1.Dock = DockStyle.Top;
            this.panelControl1.Location = new Point(2, 20);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(170, 31);
            this.panelControl1.TabIndex = 2;
            // 
            // textEditSourceSearch
            // 
            this.textEditSourceSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textEditSourceSearch.Location = new Point(5, 6);
            this.textEditSourceSearch.Margin = new Padding(3, 4, 3, 4);
            this.textEditSourceSearch.Name = "textEditSourceSearch";
            this.textEditSourceSearch.Properties.NullValuePrompt = "Search...";
            this.textEditSourceSearch.Properties.NullValuePromptShowForEmptyValue = true;
            this.textEditSourceSearch.Size = new Size(160, 20);
            this.textEditSourceSearch.TabIndex = 1;
            this.textEditSourceSearch.EditValueChanged += new EventHandler(this.textEditSourceSearch_EditValueChanged);
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.listBoxControlCategories);
            this.groupControl2.Dock = DockStyle.Fill;
            this.groupControl2.Location = new Point(183, 3);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new Size(174, 234);
            this.groupControl2.TabIndex = 4;
            this.groupControl2.Text = "Category";
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.listBoxControlChannels);
            this.groupControl3.Dock = DockStyle.Fill;
            this.groupControl3.Location = new Point(363, 3);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new Size(176, 234);
            this.groupControl3.TabIndex = 5;
            this.groupControl3.Text = "Channel";
            // 
            // SingleChannelSelectControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SingleChannelSelectControl";
            this.Size = new Size(542, 240);
            this.Load += new EventHandler(this.SingleChannelSelectControl_Load);
            ((ISupportInitialize)(this.imageListBoxControlSources)).EndInit();
            ((ISupportInitialize)(this.listBoxControlCategories)).EndInit();
            ((ISupportInitialize)(this.listBoxControlChannels)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.textEditSourceSearch.Properties)).EndInit();
            ((ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
