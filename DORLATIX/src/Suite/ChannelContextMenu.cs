/*
 * Builds and drives a popup menu for picking a channel, with an optional searchable lookup at its
 * bottom, and counts how often each channel is picked. Populate clears the menu and fills it from
 * a SortedChannelCollection, with submenus chosen by two ChannelManager display flags, and wires
 * each entry to raise ChannelSelected. A static frequency dictionary is shared by all instances.
 * The first constructor call loads it from SuiteInfo, every selection bumps it, and it orders the
 * search list when no text is typed. It is written back only when SaveSelectionFrequencyInfo is
 * called. ChannelSelectedEventArgs carries the new id, the previously selected id and the bar item
 * that was used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using DORLATIX.Channels;
using DORLATIX.Controls;

using DevExpress;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DORLATIX.Diagnostics;
using Newtonsoft.Json;
using DORLATIX.Suite.Shared;
using DORLATIX.Utils;

namespace DORLATIX.Suite
{
    /// <summary>
    /// Wraps a caller-supplied PopupMenu, so Populate must be called before each show to rebuild
    /// its items for the wanted ChannelMode.
    /// </summary>
    public class ChannelContextMenu
    {
        /// <summary>
        /// Selection counts per channel, static so every menu instance reads and bumps the same
        /// counts. It stays null until the first instance is constructed, and
        /// SaveSelectionFrequencyInfo treats null like an empty dictionary.
        /// </summary>
        private static Dictionary<SupportedChannelID, int> channelSelectionFrequencyInfo;

        /// <summary>
        /// Only the first construction loads the counts. Later instances reuse the already built
        /// static dictionary, even if the stored JSON has changed since.
        /// </summary>
        public ChannelContextMenu(PopupMenu popupMenu)
        {
            PopupMenuChannels = popupMenu;

            // Load the selection frequency dictionary
            if (channelSelectionFrequencyInfo == null)
            {
                // The dictionary is assigned before parsing, so a parse failure still leaves a
                // usable (possibly partial) dictionary rather than null, and loading is not
                // retried on the next construction.
                channelSelectionFrequencyInfo = new Dictionary<SupportedChannelID, int>();
                try
                {
                    // Stored as a list of key/value pairs, the same shape
                    // SaveSelectionFrequencyInfo writes, rather than as a JSON object.
                    string dictionaryJson = SuiteInfo.ChannelSelectionDictionaryJson;
                    if (!string.IsNullOrEmpty(dictionaryJson))
                    {
                        List<KeyValuePair<SupportedChannelID, int>> kvps = JsonConvert.DeserializeObject<List<KeyValuePair<SupportedChannelID, int>>>(dictionaryJson);
                        if (kvps != null)
                        {
                            foreach (var kvp in kvps)
                            {
                                // Add throws on a duplicate key. That exception is caught below,
                                // so entries after the duplicate are dropped while the ones before
                                // it are kept.
                                channelSelectionFrequencyInfo.Add(kvp.Key, kvp.Value);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure is only logged; the menu then works with whatever counts were
                    // loaded, possibly none.
                    Logger.Log(ex, "Unable to load channel selection frequency info!");
                }
            }
        }

        /// <summary>
        /// Persists the shared counts back to SuiteInfo. Call it explicitly, since selections only
        /// update memory.
        /// </summary>
        public static void SaveSelectionFrequencyInfo()
        {
            string savedDictionaryString = null;
            // With no counts, or with no instance ever constructed, null is stored, which the
            // constructor's IsNullOrEmpty check reads back as "no data".
            if (channelSelectionFrequencyInfo != null && channelSelectionFrequencyInfo.Count > 0)
            {
                // ToList turns the dictionary into KeyValuePair entries, matching the list type
                // the constructor deserializes.
                savedDictionaryString = JsonConvert.SerializeObject(channelSelectionFrequencyInfo.ToList());
            }

            SuiteInfo.ChannelSelectionDictionaryJson = savedDictionaryString;
        }

        /// <summary>
        /// The menu whose links Populate clears and rebuilds; its Manager owns every bar item
        /// created here.
        /// </summary>
        public PopupMenu PopupMenuChannels { get; private set; }
        
        /// <summary>
        /// Set by Populate to the caller's current channel and replaced after each pick. Because
        /// events fire before it changes, handlers receive the previous value as OldId.
        /// </summary>
        public ChannelID SelectedID { get; private set; }

        /// <summary>
        /// Raised both from menu check items and from the search lookup, before the frequency count
        /// and SelectedID are updated.
        /// </summary>
        public event ChannelSelectedHandler ChannelSelected;

        /// <summary>
        /// Row object for the search lookup grid. Its public string properties become the visible
        /// columns, and the binding data is ordered by them.
        /// </summary>
        private class LookupEditChannelBindingItem
        {
            private ChannelInfo _Info;
            /// <summary>
            /// Fetched lazily on first read. If the lookup yields null, _Info stays null and the
            /// lookup is repeated on every later access.
            /// </summary>
            private ChannelInfo Info 
            {
                get
                {
                    if (_Info == null)
                    {
                        ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(_ID, out _Info);
                    }
                    return _Info;
                }
            }

            /// <summary>
            /// Falls back to "Unknown" when no info is found, so sorting and display never see a
            /// missing source.
            /// </summary>
            public string Source
            {
                get
                {
                    string source = "Unknown";

                    if (Info != null)
                        source = Info.SourceName;

                    return source;
                }
            }

            /// <summary>
            /// Same "Unknown" fallback as Source, used as the second sort key of the binding list.
            /// </summary>
            public string Category
            {
                get
                {
                    string category = "Unknown";

                    if (Info != null)
                        category = Info.Category;

                    return category;
                }
            }

            /// <summary>
            /// Third sort key and the only column the find box searches. It can still be null if
            /// the info itself holds a null name, which the row filter checks for.
            /// </summary>
            public string Name
            {
                get
                {
                    string name = "Unknown";

                    if (Info != null)
                        name = Info.Name;

                    return name;
                }
            }

            private ChannelID _ID;
            /// <summary>
            /// Hidden from the grid so PopulateViewColumns creates columns only for Source,
            /// Category and Name.
            /// </summary>
            [Browsable(false)]
            public ChannelID ID { get { return _ID; } }

            public LookupEditChannelBindingItem(ChannelID id) { _ID = id; }
        }

        /// <summary>
        /// Chooses the display name by mode. In ViewableGraph mode the supported-channel name wins,
        /// falling back to the available channel's name; when both exist and differ, both are
        /// shown. For example, supported "Engine Speed" with available "RPM" gives "Engine Speed
        /// (RPM)". "Unnamed" survives only in ViewableGraph mode when neither info is found.
        /// </summary>
        private static string CalcChannelName(ChannelID id, ChannelMode mode)
        {
            string name = "Unnamed";
            if (mode == ChannelMode.ViewableGraph)
            {
                Channel c = ChannelManager.GetAvailableChannel(id);
                ChannelInfo availableChannelInfo = null;
                if (c != null)
                {
                    availableChannelInfo = c.Info;
                }

                ChannelInfo channelInfo = ChannelManager.GetSupportedChannelInfo(id);
                if (channelInfo != null)
                {
                    name = channelInfo.Name;
                }
                else if (availableChannelInfo != null)
                {
                    name = availableChannelInfo.Name;
                }
                if (channelInfo != null && availableChannelInfo != null && channelInfo.Name != availableChannelInfo.Name)
                {
                    name = channelInfo.Name + " (" + availableChannelInfo.Name + ")";
                }
            }
            else if (mode == ChannelMode.PlayBack || mode == ChannelMode.SelectGroup)
            {
                // Playback and group selection use only the supported info, falling back to
                // ChannelManager.GetChannelName, and never consult the available channel.
                ChannelInfo channelInfo = ChannelManager.GetSupportedChannelInfo(id);
                if (channelInfo != null)
                {
                    name = channelInfo.Name;
                }
                else
                {
                    name = ChannelManager.GetChannelName(id);
                }
            }
            else
            {
                name = ChannelManager.GetChannelName(id);
            }
            return name;
        }

        public bool ShowSearchItem { get; set; }

        /// <summary>
        /// Rebuilds the whole menu for one mode and marks the channel matching alreadySelectedId as
        /// checked. Items from a previous call are removed first, so repeated calls do not stack
        /// entries.
        /// </summary>
        public void Populate(ChannelMode mode, ChannelID alreadySelectedId)
        {
            this.SelectedID = alreadySelectedId;

            // BeginUpdate is paired with EndUpdate in the finally block so the menu is never left
            // frozen if building throws.
            this.PopupMenuChannels.BeginUpdate();
            try
            {
                this.PopupMenuChannels.ClearLinks();

                // Get the channel collection (it is iterable)
                var channels
                    = new SortedChannelCollection(mode, null, null);

                // Create the channel search edit item
                BarEditItem searchEditItem = null;

                // If there is nothing to search against, don't put the item in the PopupMenu
                if (ShowSearchItem && channels.Count > 0)
                {
                    // setup the lookup edit
                    RepositoryItemSearchLookUpEdit editItemSearchLookupEdit = new RepositoryItemSearchLookUpEdit();

                    // Setup items for binding
                    var bindingChannels
                        = from c in channels.GetChannels()
                          where c != null
                          select new LookupEditChannelBindingItem(c);

                    // Orders rows by Source, then Category, then Name. These are the lazily
                    // fetched properties, so this step triggers the info lookups.
                    var sortedBindingChannels
                        = from i in bindingChannels
                          orderby i.Source, i.Category, i.Name
                          select i;

                    // Materialized once so the row filter can index it by ListSourceRow; that
                    // index lines up only because this same array is the DataSource.
                    var bindingChannelsArray = sortedBindingChannels.ToArray();

                    editItemSearchLookupEdit.DataSource = bindingChannelsArray;

                    // Text shown when the edit value is null.
                    editItemSearchLookupEdit.NullText = "[None]";

                    // Show columns for each of the properties in the LookupEditChannelBindingItem
                    editItemSearchLookupEdit.PopulateViewColumns();

                    // Set up the ViewControl
                    editItemSearchLookupEdit.ShowFooter = false;
                    // With the clear button hidden, the edit value cannot be reset to null from
                    // the UI.
                    editItemSearchLookupEdit.ShowClearButton = false;     
                    editItemSearchLookupEdit.PopupView.OptionsFind.ShowFindButton = false;
                    // Find-box matching is limited to the Name column, and the custom row filter
                    // below also matches only on Name.
                    editItemSearchLookupEdit.PopupView.OptionsFind.FindFilterColumns = "Name";
                    editItemSearchLookupEdit.PopupView.OptionsFind.FindNullPrompt = "Search...";
                    // With the text editor hidden, the edit shows only its display text and opens
                    // the popup grid instead of accepting typing.
                    editItemSearchLookupEdit.TextEditStyle = TextEditStyles.HideTextEditor;
                    // Custom sort mode routes every Name comparison through the CustomColumnSort
                    // handler below. Ascending is the order that handler's arithmetic is written
                    // around.
                    editItemSearchLookupEdit.PopupView.Columns["Name"].SortMode = ColumnSortMode.Custom;
                    editItemSearchLookupEdit.PopupView.Columns["Name"].SortOrder = ColumnSortOrder.Ascending;

                    // EditValue starts as the caller's ChannelID (set below), not a binding item,
                    // so without this the edit would render that object instead of the prompt.
                    editItemSearchLookupEdit.CustomDisplayText += (sender, e) =>
                    {
                        // If the EditValue is a ChannelID or null just say "Search..."
                        // In some cases (i.e. when opening a project ("Load_ChansAndFilters") sometimes the edit value can be null
                        // when the grid is working out the size of the edit so that it can pop it up. In this case just show the search text.
                        if (e.Value is ChannelID || e.Value == null)
                            e.DisplayText = "Search...";
                    };

                    // Replaces the default find matching for rows within the array. A row is shown
                    // if its lowercased Name contains the typed text or one paired alternative
                    // phrase; empty find text leaves the default filtering untouched.
                    editItemSearchLookupEdit.PopupView.CustomRowFilter += (sender, e) =>
                    {
                        var view = sender as GridView;
                        // Lowercased with the UI culture, the same culture used for Name below, so
                        // the comparison is case-insensitive in one consistent way.
                        var findFilterText = view.FindFilterText?.ToLower(System.Globalization.CultureInfo.CurrentUICulture);
                        if (!string.IsNullOrEmpty(findFilterText))
                        {
                            // special search cases
                            List<string> altFindFilterStrings = new List<string>();
                            altFindFilterStrings.Add(findFilterText);
                            // The test asks whether the typed text is part of the short phrase, so
                            // partial typing such as "af" already adds the long form. The branches
                            // are tried in order and at most one alternative is added, so a single
                            // "r" takes the first branch and gains "air fuel ratio", not "engine
                            // speed".
                            if ("afr".Contains(findFilterText))
                            {
                                altFindFilterStrings.Add("air fuel ratio");
                            }
                            else if ("air fuel ratio".Contains(findFilterText))
                            {
                                altFindFilterStrings.Add("afr");
                            }
                            else if ("rpm".Contains(findFilterText))
                            {
                                altFindFilterStrings.Add("engine speed");
                            }
                            else if ("engine speed".Contains(findFilterText))
                            {
                                altFindFilterStrings.Add("rpm");
                            }

                            var rowHandle = e.ListSourceRow;
                            // Rows outside the array are left unhandled and fall back to the
                            // grid's own filtering.
                            if (rowHandle >= 0 && rowHandle < bindingChannelsArray.Length)
                            {
                                // Marking the row handled means e.Visible alone decides
                                // visibility, replacing the grid's built-in find match for this
                                // row.
                                e.Handled = true;
                                bool matched = false;
                                foreach (var altFindFilterString in altFindFilterStrings)
                                {
                                    if (bindingChannelsArray[rowHandle].Name != null
                                        && bindingChannelsArray[rowHandle].Name.ToLower(System.Globalization.CultureInfo.CurrentUICulture).Contains(altFindFilterString))
                                    {
                                        matched = true;
                                        break;
                                    }
                                }
                                e.Visible = matched;
                            }
                        }
                    };
                    // Sorts the Name column by pick frequency when nothing is typed, and by edit
                    // distance to the typed text otherwise. Rows that are not binding items are
                    // left to the default comparison.
                    editItemSearchLookupEdit.PopupView.CustomColumnSort += (sender, e) =>
                    {
                        // get the filter text from the GridView
                        var popupView = sender as GridView;
                        // Uses the raw find text, not the lowercased copy used by the row filter,
                        // so the distance is measured against the text exactly as typed.
                        var findFilterText = popupView.FindFilterText;

                        var ri1 = e.RowObject1 as LookupEditChannelBindingItem;
                        if (ri1 != null)
                        {
                            var ri2 = e.RowObject2 as LookupEditChannelBindingItem;

                            if (ri2 != null)
                            {
                                if (string.IsNullOrEmpty(findFilterText))
                                {
                                    // User didn't type anything into the search box, sort by frequency
                                    int freqCount = 0;
                                    // A new SupportedChannelID is built per lookup, so finding a
                                    // stored count relies on that type's equality and hash code;
                                    // missing entries leave the count at 0.
                                    channelSelectionFrequencyInfo.TryGetValue(new SupportedChannelID(ri1.ID), out freqCount);
                                    int freqCount2 = 0;
                                    channelSelectionFrequencyInfo.TryGetValue(new SupportedChannelID(ri2.ID), out freqCount2);

                                    if (e.SortOrder == ColumnSortOrder.Descending)
                                    {
                                        e.Result = freqCount - freqCount2;
                                    }
                                    else
                                    {
                                        // Reversed subtraction makes the Ascending order put
                                        // frequent channels first. For example, counts 5 and 2
                                        // give 2 - 5 = -3, so the row picked 5 times sorts above
                                        // the one picked twice.
                                        e.Result = freqCount2 - freqCount;
                                    }

                                    e.Handled = true;
                                }
                                else
                                {
                                    // Make sure to sort according to how close the item's string is to the filter string
                                    int i1Similar = StringFunctions.LevenshteinDistanceSlow(ri1.Name, findFilterText);
                                    // Smaller distance means a closer match. In Ascending order a
                                    // row at distance 1 against a row at distance 4 gives 1 - 4 =
                                    // -3, putting the closer name first.
                                    int i2Similar = StringFunctions.LevenshteinDistanceSlow(ri2.Name, findFilterText);

                                    if (e.SortOrder == ColumnSortOrder.Ascending)
                                    {
                                        e.Result = i1Similar - i2Similar;
                                    }
                                    else
                                    {
                                        e.Result = i2Similar - i1Similar;
                                    }

                                    e.Handled = true;
                                }
                            }
                        }
                    };
                    // Create the edit item
                    searchEditItem = new BarEditItem(this.PopupMenuChannels.Manager, editItemSearchLookupEdit);
                    // Starts as a ChannelID rather than a binding item, which the handler below
                    // ignores and CustomDisplayText shows as "Search...".
                    searchEditItem.EditValue = alreadySelectedId;
                    // Acts only when a grid row was chosen, so the edit value is a binding item;
                    // the initial ChannelID value does not trigger a selection.
                    searchEditItem.EditValueChanged += (s, e) =>
                    {
                        var item = searchEditItem.EditValue as LookupEditChannelBindingItem;

                        if (item != null)
                        {
                            ChannelSelectedHandler handler = this.ChannelSelected;
                            if (handler != null)
                            {
                                // Fired before SelectedID changes, so the event's old id is the
                                // selection this menu was populated with or last updated to.
                                handler(this,
                                    new ChannelSelectedEventArgs(item.ID, this.SelectedID, searchEditItem));
                            }

                            var itemId = item.ID;
                            if (itemId != null)
                            {
                                var supportedId = new SupportedChannelID(itemId);
                                int frequency;
                                // Increments an existing count or starts a new one at 1. This
                                // mirrors the bookkeeping in ChannelCheckItem_ItemClick.
                                if (channelSelectionFrequencyInfo.TryGetValue(supportedId, out frequency))
                                {
                                    channelSelectionFrequencyInfo[supportedId] = frequency + 1;
                                }
                                else
                                {
                                    channelSelectionFrequencyInfo.Add(supportedId, 1);
                                }
                            }

                            this.SelectedID = item.ID;
                            // Closes the whole menu after a search pick, since the edit lives
                            // inside the popup.
                            this.PopupMenuChannels.HidePopup();
                        }
                    };
                }

                // deciding how to display channel info
                if (ChannelManager.showChannelDevices && ChannelManager.showChannelCategories)
                {
                    // Both source type (device) and category
                    foreach (var sourceNameString in channels.GetSourceNames().OrderBy( s=> s ))
                    {
                        // Top level lists sources alphabetically, each with alphabetical category
                        // submenus holding that source's channels.
                        BarSubItem sourceNameCategory = new BarSubItem(PopupMenuChannels.Manager, sourceNameString);
                        PopupMenuChannels.AddItem(sourceNameCategory);
                        foreach (var categoryString in channels.GetCategories(sourceNameString).OrderBy( s => s ))
                        {
                            BarSubItem categorySubItem = new BarSubItem(PopupMenuChannels.Manager, categoryString);
                            sourceNameCategory.AddItem(categorySubItem);

                            var addChannels = channels.GetChannels(sourceNameString, categoryString);
                            // Pairs each id with its computed name so the entries can be sorted by
                            // the caption text the user will see.
                            List<Tuple<ChannelID, string>> sortedChannels 
                                = new List<Tuple<ChannelID, string>>(addChannels.Count());
                            foreach (var addId in addChannels)
                            {
                                sortedChannels.Add(new Tuple<ChannelID, string>(addId, CalcChannelName(addId, mode)));
                            }
                            foreach (var addId in sortedChannels.OrderBy(s => s.Item2))
                            {
                                bool isChecked = false;
                                if (mode == ChannelMode.ViewableGraph)
                                {
                                    // In graph mode the check uses the == operator on ChannelID;
                                    // other modes compare only SourceType, SourceChannel and
                                    // SourceIndex, so every entry sharing those three values is
                                    // checked.
                                    isChecked = addId.Item1 == alreadySelectedId;
                                }
                                else
                                {
                                    // A null current selection leaves every entry unchecked in
                                    // non-graph modes.
                                    if (alreadySelectedId != null)
                                    {
                                        isChecked = addId.Item1.SourceType == alreadySelectedId.SourceType && addId.Item1.SourceChannel == alreadySelectedId.SourceChannel && addId.Item1.SourceIndex == alreadySelectedId.SourceIndex;
                                    }
                                }
                                BarCheckItem channelCheckItem = new BarCheckItem(this.PopupMenuChannels.Manager, isChecked);

                                // The caption is recomputed with the same mode as the sort key, so
                                // captions appear in the sorted order.
                                channelCheckItem.Caption = CalcChannelName(addId.Item1, mode);
                                // The Tag carries the ChannelID that ChannelCheckItem_ItemClick
                                // reads back.
                                channelCheckItem.Tag = addId.Item1;
                                channelCheckItem.ItemClick += new ItemClickEventHandler(ChannelCheckItem_ItemClick);
                                categorySubItem.AddItem(channelCheckItem);
                            }
                        }
                    }
                }
                else if (!ChannelManager.showChannelDevices && ChannelManager.showChannelCategories)
                {
                    // Category only
                    foreach (var categoryString in channels.GetCategories(null).OrderBy( s=> s ))
                    {
                        // Categories sit at the top level; a null source name asks the collection
                        // for categories across sources.
                        BarSubItem categorySubItem = new BarSubItem(PopupMenuChannels.Manager, categoryString);
                        PopupMenuChannels.AddItem(categorySubItem);

                        // A null source name is passed so channels of this category are gathered
                        // without a source restriction.
                        var addChannels = channels.GetChannels(default(string), categoryString);
                        List<Tuple<ChannelID, string>> sortedChannels
                            = new List<Tuple<ChannelID, string>>(addChannels.Count());
                        foreach (var addId in addChannels)
                        {
                            sortedChannels.Add(new Tuple<ChannelID, string>(addId, CalcChannelName(addId, mode)));
                        }

                        foreach (var addId in sortedChannels.OrderBy(s => s.Item2))
                        {
                            bool isChecked = false;
                            if (mode == ChannelMode.ViewableGraph)
                            {
                                isChecked = addId.Item1 == alreadySelectedId;
                            }
                            else
                            {
                                if (alreadySelectedId != null)
                                {
                                    isChecked = addId.Item1.SourceType == alreadySelectedId.SourceType && addId.Item1.SourceChannel == alreadySelectedId.SourceChannel && addId.Item1.SourceIndex == alreadySelectedId.SourceIndex;
                                }
                            }
                            BarCheckItem channelCheckItem = new BarCheckItem(this.PopupMenuChannels.Manager, isChecked);

                            channelCheckItem.Caption = CalcChannelName(addId.Item1, mode);
                            channelCheckItem.Tag = addId.Item1;
                            channelCheckItem.ItemClick += new ItemClickEventHandler(ChannelCheckItem_ItemClick);
                            categorySubItem.AddItem(channelCheckItem);
                        }
                    }
                }
                else if (ChannelManager.showChannelDevices && !ChannelManager.showChannelCategories)
                {
                    // Source Type (device) only
                    foreach (var sourceNameString in channels.GetSourceNames().OrderBy( s=> s ))
                    {
                        // Sources sit at the top level, with their channels listed directly
                        // beneath them and no category level.
                        BarSubItem sourceNameCategory = new BarSubItem(PopupMenuChannels.Manager, sourceNameString);
                        PopupMenuChannels.AddItem(sourceNameCategory);

                        // A null category is passed so all of this source's channels are gathered.
                        var addChannels = channels.GetChannels(sourceNameString, default(string));
                        List<Tuple<ChannelID, string>> sortedChannels
                            = new List<Tuple<ChannelID, string>>(addChannels.Count());
                        foreach (var addId in addChannels)
                        {
                            sortedChannels.Add(new Tuple<ChannelID, string>(addId, CalcChannelName(addId, mode)));
                        }

                        foreach (var addId in sortedChannels.OrderBy(s => s.Item2))
                        {
                            bool isChecked = false;
                            if (mode == ChannelMode.ViewableGraph)
                            {
                                isChecked = addId.Item1 == alreadySelectedId;
                            }
                            else
                            {
                                if (alreadySelectedId != null)
                                {
                                    isChecked = (addId.Item1.SourceType == alreadySelectedId.SourceType &&
                                        addId.Item1.SourceChannel == alreadySelectedId.SourceChannel &&
                                        addId.Item1.SourceIndex == alreadySelectedId.SourceIndex);
                                }
                            }
                            BarCheckItem channelCheckItem = null;
                            channelCheckItem = new BarCheckItem(this.PopupMenuChannels.Manager, isChecked);

                            channelCheckItem.Caption = CalcChannelName(addId.Item1, mode);
                            channelCheckItem.Tag = addId.Item1;
                            channelCheckItem.ItemClick += new ItemClickEventHandler(ChannelCheckItem_ItemClick);
                            sourceNameCategory.AddItem(channelCheckItem);
                        }
                    }
                }
                else if (!ChannelManager.showChannelDevices && !ChannelManager.showChannelCategories)
                {
                    // No Source Type (device) or category, flat list
                    var addChannels = channels.GetChannels();
                    List<Tuple<ChannelID, string>> sortedChannels
                        = new List<Tuple<ChannelID, string>>(addChannels.Count());
                    foreach (var addId in addChannels)
                    {
                        sortedChannels.Add(new Tuple<ChannelID, string>(addId, CalcChannelName(addId, mode)));
                    }

                    foreach (var addId in sortedChannels.OrderBy(s => s.Item2))
                    {
                        bool isChecked = false;
                        if (mode == ChannelMode.ViewableGraph)
                        {
                            isChecked = addId.Item1 == alreadySelectedId;
                        }
                        else
                        {
                            if (alreadySelectedId != null)
                            {
                                isChecked = (addId.Item1.SourceType == alreadySelectedId.SourceType &&
                                    addId.Item1.SourceChannel == alreadySelectedId.SourceChannel &&
                                    addId.Item1.SourceIndex == alreadySelectedId.SourceIndex);
                            }
                        }
                        BarCheckItem channelCheckItem = null;
                        channelCheckItem = new BarCheckItem(this.PopupMenuChannels.Manager, isChecked);

                        channelCheckItem.Caption = CalcChannelName(addId.Item1, mode);
                        channelCheckItem.Tag = addId.Item1;
                        channelCheckItem.ItemClick += new ItemClickEventHandler(ChannelCheckItem_ItemClick);
                        PopupMenuChannels.AddItem(channelCheckItem);
                    }
                }

                // Add the search edit item (if exists)
                if (searchEditItem != null)
                    this.PopupMenuChannels.AddItem(searchEditItem);
            }
            finally
            {
                this.PopupMenuChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Shared click handler for every check item built by Populate. The clicked item's Tag
        /// supplies the new id, and the check state itself is not read.
        /// </summary>
        private void ChannelCheckItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ChannelSelectedHandler handler = this.ChannelSelected;
            if (handler != null)
            {
                // The Tag is cast with as, so a non-ChannelID tag reaches handlers as a null
                // SelectedID; handlers get the previous selection as the old id.
                handler(this, 
                    new ChannelSelectedEventArgs(e.Item.Tag as ChannelID, this.SelectedID, e.Item));
            }

            var supportedId = (e.Item.Tag as ChannelID);
            // Only non-null ids are counted, so a null id still raises the event but adds nothing
            // to the frequency data.
            if (supportedId != null)
            {
                var freqId = new SupportedChannelID(supportedId);
                int frequency;
                if (channelSelectionFrequencyInfo.TryGetValue(freqId, out frequency))
                {
                    channelSelectionFrequencyInfo[freqId] = frequency + 1;
                }
                else
                {
                    channelSelectionFrequencyInfo.Add(freqId, 1);
                }
            }

            // Updated last so the event above could report the previous selection; unlike the
            // search path, this handler does not hide the popup itself.
            this.SelectedID = (e.Item.Tag as ChannelID);
        }
    }
    /// <summary>
    /// Passed with ChannelSelected. Item is the BarCheckItem clicked, or the BarEditItem when the
    /// pick came from the search lookup.
    /// </summary>
    public class ChannelSelectedEventArgs : EventArgs
    {
        public ChannelSelectedEventArgs(ChannelID selectedID, ChannelID oldID, BarItem item)
        {
            this.SelectedID = selectedID;
            // The menu's SelectedID at the moment of the pick, which can be null if Populate was
            // given no current channel.
            this.OldId = oldID;
            this.Item = item;
        }

        public ChannelID SelectedID { get; set; }
        public ChannelID OldId { get; set; }
        public BarItem Item { get; set; }
    }
}
