/*
 * Shows a chosen set of channels in a tree, each with its current value and a measured rate,
 * either live from connected devices on each timer tick or, in static mode, at the last replay
 * time in the first selected file. Callers pass channels to SetChannels, which keeps that input
 * list and builds a working list of copies with the file index or DynoRT device index applied.
 * InternalSetChannels rebuilds the tree from the working list and moves the lease's activation
 * from the old working set to the new one. UpdateNodes then refreshes each node's value from the
 * ChannelID held in its Tag. Handlers on static replay, permission, selection and device events
 * are attached in the constructor and removed in Dispose, which also releases the lease.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.DynoRT.CPU;
using DORLATIX.Utils;
using DORLATIX.Channels.Replay;
using DORLATIX.Channels.Units;
using DORLATIX.Security;

namespace DORLATIX.Controls.DevX
{
    public partial class ChannelListControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Shared by every instance. While true, the constructor, SetChannels, InternalSetChannels,
        /// UpdateNodes, the timer tick and Dispose skip their runtime work. It must already be
        /// false when a control is constructed, or that control never creates its lease or
        /// subscribes to any events.
        /// </summary>
        public static bool IsDesignMode = true;   

        /// <summary>
        /// The timer runs only while this is true and Mode is Live. The Mode setter applies the
        /// same rule, so the two can be changed in either order.
        /// </summary>
        public bool EnableUpdates
        {
            get { return _EnableUpdates; }
            set
            {
                if (value != _EnableUpdates)
                {
                    _EnableUpdates = value;
                    timer1.Enabled = _EnableUpdates && Mode == ChannelListMode.Live;
                }
            }
        }
        private bool _EnableUpdates = true;

        /// <summary>
        /// The control only raises these two events, from the buttons and from a double click.
        /// Changing the channel list is left to the subscribers.
        /// </summary>
        public event EventHandler SelectChannelsRequested;
        public event EventHandler ClearChannelsRequested;

        private ChannelListMode _Mode = ChannelListMode.Live;
        /// <summary>
        /// Entering Static rebuilds the tree from the input list, using the first selected file's
        /// index. Entering Live passes the input list back through SetChannels, which applies the
        /// DynoRT device index again. The frequency column stays visible in Static mode only for
        /// technician or engineer permission.
        /// </summary>
        public ChannelListMode Mode
        {
            get { return _Mode; }
            set
            {
                if (value != _Mode)
                {
                    this._Mode = value;
                    timer1.Enabled = _Mode == ChannelListMode.Live && EnableUpdates;
                    treeListColumnFrequency.Visible = _Mode == ChannelListMode.Live || PermissionManager.isTechnicianOrEngineer();

                    if (_Mode == ChannelListMode.Static)
                    {
                        UpdateChannelsForFileSelection();
                    }
                    else
                    {
                        // A copy is needed because SetChannels clears _inputChannels before adding
                        // the channels it was given. Passing the list itself would leave it empty.
                        SetChannels(_inputChannels.ToArray());
                    }
                }

            }
        }

        public bool ShowHierarchy
        {
            get { return _ShowHierarchy; }
            set
            {
                if (_ShowHierarchy != value)
                {
                    this._ShowHierarchy = value;
                    // InternalSetChannels clears _internalChannels before adding its argument, so
                    // the copy keeps the current channels from being lost.
                    this.InternalSetChannels(this._internalChannels.ToArray());
                }
            }
        }

        /// <summary>
        /// The working copies shown in the tree and activated on the lease. In the flat view, the
        /// node Tags are these same objects.
        /// </summary>
        private readonly System.Collections.Generic.List<ChannelID> _internalChannels = new List<ChannelID>();
        /// <summary>
        /// The channels exactly as the caller gave them, kept so that a mode change or file
        /// selection can rebuild the working list.
        /// </summary>
        private readonly System.Collections.Generic.List<ChannelID> _inputChannels = new List<ChannelID>();

        private bool _ShowHierarchy;
        private readonly Guid channelListLease;

        public ChannelListControl()
        {
            InitializeComponent();

            if (!IsDesignMode)
            {
                // Needed here because both setters only act on a change, and the defaults are
                // already Live and true.
                if (Mode == ChannelListMode.Live && EnableUpdates)
                {
                    timer1.Enabled = true;
                }
                this.channelListLease = ChannelManager.CreateLease(false);
                ChannelReplayManager.ReplayValuesChanged += ChannelReplayManager_ReplayValuesChanged;
                PermissionManager.PermissionsChanged += PermissionManager_PermissionsChanged;
                ChannelManager.ChannelSelectionChanged += ChannelManager_ChannelSelectionChanged;
                DeviceService.DeviceConnected += DeviceService_DeviceConnected;
            }
        }

        /// <summary>
        /// In Live mode, when a DynoRT device connects, the SourceIndex of every DynoRT channel in
        /// the working list is overwritten in place with the new device's index. Nodes whose Tag is
        /// that same object then read from the new device.
        /// </summary>
        private void DeviceService_DeviceConnected(object sender, DeviceEventArgs e)
        {
            if (this.Mode == ChannelListMode.Live)
            {
                if( e.ID.Type == DeviceType.DynoRT)
                {
                    foreach(var chanId in this._internalChannels)
                    {
                        if(chanId.SourceType == SourceTypeID.DynoRT)
                        {
                            //update sourceIndex of internal channels
                            chanId.SourceIndex = e.ID.Index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues a rebuild with the current first selected file index, followed by a value
        /// refresh. The rebuild starts from the input list, so any earlier working copies are
        /// replaced.
        /// </summary>
        private void ChannelManager_ChannelSelectionChanged()
        {
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                UpdateChannelsForFileSelection();
                UpdateNodes();
            });
           
        }

        /// <summary>
        /// Permissions Changed
        /// </summary>
        private void PermissionManager_PermissionsChanged(PERMISSION_LEVEL obj)
        {
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                treeListColumnFrequency.Visible = this._Mode == ChannelListMode.Live || PermissionManager.isTechnicianOrEngineer();
            });
        }

        /// <summary>
        /// Only static mode reads replay values; live values are refreshed by the timer.
        /// </summary>
        private void ChannelReplayManager_ReplayValuesChanged(object sender, EventArgs e)
        {
            if (Mode == ChannelListMode.Static)
            {
                UpdateNodes();
            }
        }

        /// <summary>
        /// A read-only wrapper over the input list rather than a snapshot, so it shows the result
        /// of later SetChannels calls.
        /// </summary>
        public IEnumerable<ChannelID> GetChannels()
        {
            return _inputChannels.AsReadOnly();
        }

        private void UpdateChannelsForFileSelection()
        {
            var idx = ChannelManager.GetFirstSelectedFileIndex();
            // Each input channel is copied before FileIndex is set, so the input list itself keeps
            // its original file indexes.
            var updatedChannels = GetChannels().Select(c => new ChannelID(c) { FileIndex = idx }).ToArray();
            InternalSetChannels(updatedChannels);
        }

        /// <summary>
        /// The sequence is enumerated more than once (by AddRange and again by Select), so callers
        /// should pass a re-enumerable collection. In Live mode, the DynoRT copies take the index
        /// of the first connected CPUDevice. If no device is connected, their indexes stay as
        /// given.
        /// </summary>
        public void SetChannels(IEnumerable<ChannelID> channels)
        {
            if (!IsDesignMode)
            {
                _inputChannels.Clear();
                _inputChannels.AddRange(channels);

                if (Mode == ChannelListMode.Static)
                {
                    byte idx = ChannelManager.GetFirstSelectedFileIndex();
                    InternalSetChannels(channels.Select(c => new ChannelID(c) { FileIndex = idx }).ToArray());
                }
                else
                {
                    var internalChannels = channels.Select(c => new ChannelID(c)).ToArray();

                    var dynoDevice = DeviceService.GetConnectedDevices().OfType<CPUDevice>().FirstOrDefault();
                    if (dynoDevice != null)
                    {
                        foreach (var ID in internalChannels)
                        {
                            //copy the current devices information, the device shown may not be the listened device once a log is loaded
                            if(ID.SourceType == SourceTypeID.DynoRT)
                            {
                                ID.SourceIndex = dynoDevice.ID.Index;
                            }
                        }
                    }

                    InternalSetChannels(internalChannels);
                }
            }
        }

        /// <summary>
        /// Order matters here. The old working set is deactivated on the lease before it is
        /// replaced, the tree is rebuilt inside BeginUnboundLoad and BeginUpdate, and only then is
        /// the new set activated. Channel nodes carry their ChannelID in Tag. Source group nodes
        /// get no ChannelID Tag, which is how the update methods know to recurse into them.
        /// </summary>
        private void InternalSetChannels(IEnumerable<ChannelID> channels)
        {
            if (!IsDesignMode)
            {
                ChannelManager.Deactivate(channelListLease, this._internalChannels);
                _internalChannels.Clear();
                _internalChannels.AddRange(channels);

                treeList1.BeginUnboundLoad();
                treeList1.BeginUpdate();
                treeList1.Nodes.Clear();

                if (ShowHierarchy)
                {
                    var channelGroups = new SortedChannelCollection(channels);
                    // Source groups are sorted by name. Within a group, channels keep the order
                    // that SortedChannelCollection returns.
                    foreach (var s in channelGroups.GetSourceNames().OrderBy(n => n))
                    {
                        var sourceNode = treeList1.Nodes.Add(s);
                        sourceNode.SetValue(treeListColumnChannelName, s);
                        foreach (var chID in channelGroups.GetChannels(s))
                        {
                            var cNode = sourceNode.Nodes.Add(chID);
                            // If the info lookup fails, the node is still tagged, so it shows a
                            // value and a rate but no name.
                            if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(chID, out var chInfo))
                            {
                                string chName = null;
                                // A non-zero SourceIndex is appended except for DynoRT channels.
                                // For example, a channel named Speed with SourceIndex 2 is shown
                                // as "Speed [2]", while the same channel at index 0 is shown as
                                // "Speed".
                                if (chID.SourceIndex != 0 && chID.SourceType != SourceTypeID.DynoRT)
                                {
                                    chName = string.Format("{0} [{1}]", chInfo.Name, chID.SourceIndex);
                                }
                                else
                                {
                                    chName = (chInfo.Name ?? "");
                                }
                                cNode.SetValue(treeListColumnChannelName, chName);
                            }
                            cNode.Tag = chID;
                        }
                    }
                }
                else
                {
                    foreach (var chID in _internalChannels)
                    {
                        var cNode = treeList1.Nodes.Add(chID);
                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(chID, out var chInfo))
                        {
                            string chName = null;
                            // Same suffix rule as in the grouped view, but the name is prefixed
                            // with the abbreviated source. For example, with source "Src", name
                            // Speed and SourceIndex 2, the label is "Src.Speed [2]".
                            if (chID.SourceIndex != 0 && chID.SourceType != SourceTypeID.DynoRT)
                            {
                                chName = string.Format("{0}.{1} [{2}]", chInfo.AbreviatedSourceName, chInfo.Name, chID.SourceIndex);
                            }
                            else
                            {
                                chName = chInfo.AbreviatedSourceName + "." + chInfo.Name;
                            }

                            cNode.SetValue(treeListColumnChannelName, chName);
                        }
                        cNode.Tag = chID;
                    }
                }
                treeList1.ExpandAll();

                treeList1.EndUnboundLoad();
                treeList1.EndUpdate();
                // A copy is handed over, so later edits to _internalChannels do not change what
                // was passed to Activate.
                ChannelManager.Activate(channelListLease, this._internalChannels.ToArray());
            }
        }

        /// <summary>
        /// The FileIndex of the tagged ChannelID is overwritten in place before the lookup. NaN,
        /// infinity and double.MaxValue are shown as blank. Decimals come from the selected unit
        /// when the channel has a unit, or otherwise from its precision. A value of -1 means no
        /// format is set, so the default ToString is used. For example, Decimals 2 and the value
        /// 3.14159 give "F2" and "3.14".
        /// </summary>
        private void UpdateNodeStatic(TreeListNode node, DateTime time, byte fileIndex)
        {
            var chID = node.Tag as ChannelID;
            if (chID != null)
            {
                chID.FileIndex = fileIndex;
                if (ChannelManager.TryGetChannelValueAtTime(chID, time, out var value))
                {
                    if (!double.IsNaN(value) && !double.IsInfinity(value) && value != double.MaxValue)
                    {
                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(chID, out var info))
                        {
                            string valueFormat = "";
                            Unit selectedUnit = null;
                            if (info.UnitId != null)
                            {
                                // The displayed decimals follow the unit currently selected for
                                // this unit type, not the channel's own precision.
                                selectedUnit = UnitsManager.GetSelectedUnit((UnitType)info.UnitId.GenericType);
                                if (selectedUnit.Decimals != -1)
                                    valueFormat = "F" + selectedUnit.Decimals.ToString();
                            }
                            else if (info.Precision != -1)
                                valueFormat = "F" + info.Precision.ToString();

                            node.SetValue(treeListColumnValue, value.ToString(valueFormat));
                        }
                        else
                        {
                            node.SetValue(treeListColumnValue, value.ToString());
                        }
                    }
                    else
                    {
                        node.SetValue(treeListColumnValue, "");
                    }
                }
                else
                {
                    node.SetValue(treeListColumnValue, "");
                }
                // The rate is measured with 3000 passed to MeasureChannelFrequencyAtTime and shown
                // to one decimal place. It is written even when the value cell is blank.
                var freq = ChannelManager.MeasureChannelFrequencyAtTime(chID, time, 3000);
                node.SetValue(treeListColumnFrequency, freq.ToString("F1"));
            }
            else
            {
                foreach (TreeListNode cNode in node.Nodes)
                {
                    UpdateNodeStatic(cNode, time, fileIndex);
                }
            }               
        }

        /// <summary>
        /// The latest sample is shown only if it is valid and less than 7000 ms old. Otherwise the
        /// cell is blank. The decimal rule is the same as in static mode, except that no configured
        /// decimals falls back to "F3". For example, precision -1 and the value 12.5 give "12.500".
        /// </summary>
        private void UpdateNodeLive(TreeListNode node)
        {
            var chID = node.Tag as ChannelID;
            if (chID != null)
            {
                if (ChannelManager.TryGetChannelLatestSample(chID, 0, out var sample))
                {
                    if (sample.IsValid() && sample.AgeMillis < 7000)
                    {
                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(chID, out var info))
                        {
                            string valueFormat = "";
                            Unit selectedUnit = null;
                            if (info.UnitId != null)
                            {
                                selectedUnit = UnitsManager.GetSelectedUnit((UnitType)info.UnitId.GenericType);
                                if (selectedUnit.Decimals != -1)
                                    valueFormat = "F" + selectedUnit.Decimals.ToString();
                            }
                            else if (info.Precision != -1)
                                valueFormat = "F" + info.Precision.ToString();

                            if (valueFormat == "")
                                valueFormat = "F3";

                            node.SetValue(treeListColumnValue, sample.Value.ToString(valueFormat));
                        }
                        else
                        {
                            node.SetValue(treeListColumnValue, sample.Value.ToString());
                        }
                    }
                    else
                    {
                        node.SetValue(treeListColumnValue, "");
                    }
                }
                else
                {
                    node.SetValue(treeListColumnValue, "");
                }
                var freq = ChannelManager.MeasureChannelFrequency(chID, 3000);
                node.SetValue(treeListColumnFrequency, freq.ToString("F1"));                
            }
            else
            {
                foreach (TreeListNode cNode in node.Nodes)
                {
                    UpdateNodeLive(cNode);
                }
            }
        }

        /// <summary>
        /// Each top-level node is updated according to the mode. Source nodes recurse into their
        /// channels. An InvalidOperationException ends the pass quietly, so nodes not yet reached
        /// keep their previous text, and EndUpdate still runs.
        /// </summary>
        private void UpdateNodes()
        {
            if (!IsDesignMode)
            {
                treeList1.BeginUpdate();
                try
                {
                    foreach (TreeListNode node in treeList1.Nodes)
                    {
                        if (Mode == ChannelListMode.Live)
                        {
                            UpdateNodeLive(node);
                        }
                        else if (Mode == ChannelListMode.Static)
                        {
                            // The replay time and the file index are read again for each top-level
                            // node.
                            UpdateNodeStatic(node, ChannelReplayManager.LastReplayTime, ChannelManager.GetFirstSelectedFileIndex());
                        }
                    }
                }
                catch(System.InvalidOperationException)
                {
                    //yea you never know sometimes lookup may have issue ...
                }
                treeList1.EndUpdate();
            }
        }

        /// <summary>
        /// A double click anywhere in the tree has the same effect as the Select Channels button,
        /// but passes the mouse arguments.
        /// </summary>
        private void treeList1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.SelectChannelsRequested?.Invoke(sender, e);
        }

        private void simpleButtonSelectChannelListChannels_Click(object sender, EventArgs e)
        {
            this.SelectChannelsRequested?.Invoke(sender, e);
        }

        private void simpleButtonChannelListClear_Click(object sender, EventArgs e)
        {
            this.ClearChannelsRequested?.Invoke(sender, e);
        }

        /// <summary>
        /// The designer sets no Interval, so the WinForms Timer default of 100 ms applies.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Mode == ChannelListMode.Live && !IsDesignMode)
            {
                UpdateNodes();
            }
        }

        /// <summary>
        /// Releases the lease and detaches every static event handler attached in the constructor,
        /// so the static publishers stop calling into a disposed control. The timer is stopped
        /// first so that no tick runs during the teardown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing && !IsDesignMode)
            {
                this.timer1.Enabled = false;
                ChannelManager.ReleaseLease(this.channelListLease);
                ChannelReplayManager.ReplayValuesChanged -= ChannelReplayManager_ReplayValuesChanged;
                PermissionManager.PermissionsChanged -= PermissionManager_PermissionsChanged;
                ChannelManager.ChannelSelectionChanged -= ChannelManager_ChannelSelectionChanged;
                DeviceService.DeviceConnected -= DeviceService_DeviceConnected;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
