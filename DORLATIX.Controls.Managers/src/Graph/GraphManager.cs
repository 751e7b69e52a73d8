using DevExpress.Utils;
using DORLATIX.Channels;
using DORLATIX.Channels.Calculated;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Graph;
using DORLATIX.Devices.DynoRT;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Files.LogFiles;
using DORLATIX.Localization;
using DORLATIX.Security;
using DORLATIX.Suite;
using DORLATIX.Utils;
using Gigasoft.ProEssentials.Enums;
using Gigasoft.ProEssentials.EventArg;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using static DORLATIX.Controls.Managers.Graph.GraphContextMenuManager;

namespace DORLATIX.Controls.Managers.Graph
{
    public partial class GraphManager : INotifyPropertyChanged, IDisposable
    {   
        #region Public Members, Properties & Events
        #region Unrelated
        public event GraphPropertiesChangedEvent    OnGraphPropertiesChanged;
        public event GraphChannelChanged            OnGraphChannelChanged;
        public event DisplayAucChangedEvent         OnDisplayAucChanged;
        public event SaveEditedDataToFileEventHandler EditModeWriteFileAction;
        public event EditModeExitRequestEventHandler EditModeExitRequest;
        public event UserHelpRequestEventHandler    DisplayHelpWindow;
        #endregion
        #region Properties
        public double AfrReferenceLineValue
        {
            get => afrRefLineVal;
            set
            {
                // The equality guard skips the redraw when the value is unchanged. Live mode
                // refreshes only the lines, while replay rebuilds every plotted channel.
                if (value != afrRefLineVal)
                {
                    afrRefLineVal = value;
                    if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                    {
                        AddAfrReferenceLine();
                    }
                    else
                    {
                        PutChannelsOnGraph();
                    }
                }
            }
        }

        public double LambdaReferenceLineValue
        {
            get => lambdaRefLineVal;
            set
            {
                if (value != lambdaRefLineVal)
                {
                    lambdaRefLineVal = value;
                    if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                    {
                        AddAfrReferenceLine();
                    }
                    else
                    {
                        PutChannelsOnGraph();
                    }
                }
            }
        }

        public bool AfrReferenceLineEnabled
        {
            get => afrRefLineEnabled;
            set
            {
                if (value != afrRefLineEnabled)
                {
                    afrRefLineEnabled = value;
                    // The menu check mark is kept in step with the property, so changing it in
                    // code updates the menu too.
                    itemEnableAfrReference.Checked = afrRefLineEnabled;
                    if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                    {
                        AddAfrReferenceLine();
                    }
                    else
                    {
                        PutChannelsOnGraph();
                    }
                }
            }
        }
        public double PreferredMinForAFR
        {
            get => preferredMinForAFR;
            set
            {
                if (value != preferredMinForAFR)
                {
                    preferredMinForAFR = value;
                    AutoScaleAxes();
                }
            }
        }
        public double PreferredMaxForAFR
        {
            get => preferredMaxForAFR;
            set
            {
                if (value != preferredMaxForAFR)
                {
                    preferredMaxForAFR = value;
                    AutoScaleAxes();
                }
            }
        }
        public double PreferredMinForLambda
        {
            get => preferredMinForLambda;
            set
            {
                if (value != preferredMinForLambda)
                {
                    preferredMinForLambda = value;
                    AutoScaleAxes();
                }
            }
        }
        public double PreferredMaxForLambda
        {
            get => preferredMaxForLambda;
            set
            {
                if (value != preferredMaxForLambda)
                {
                    preferredMaxForLambda = value;
                    AutoScaleAxes();
                }
            }
        }
        public bool UseLegacySmoothing
        {
            get => useLegacySmoothing;
            set
            {
                if (value != useLegacySmoothing)
                {
                    useLegacySmoothing = value;
                    PutChannelsOnGraph();
                }
            }
        }
#if EDITMODE_IN_THIS_PIECE // EditMode is built from its copy in GraphManager.GearRatiosAndExport.cs.
        public eEditMode EditMode
        {
            get => Graph.EditModeType;
        }
#endif
        public bool DisplayAuc
        {
            get
            {
                return _DisplayAuc;
            }
            set
            {
                if (value != _DisplayAuc)
                {
                    _DisplayAuc = value;
                    // Order matters here: the table annotations are built before the channels are
                    // replotted and the reset image is reinitialised. Listeners are told last.
                    itemDisplayAreaUnderCurve.Checked = DisplayAuc;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    Graph.Invalidate();
                    PutChannelsOnGraph();
                    Graph.PeFunction.ReinitializeResetImage();
                    if (OnDisplayAucChanged != null)
                        OnDisplayAucChanged(DisplayAuc);
                }
            }
        }
        public bool DisplayAvgValues
        {
            get
            {
                return _DisplayAvgValues;
            }
            set
            {
                if (value != _DisplayAvgValues)
                {
                    _DisplayAvgValues = value;
                    itemDisplayAvgValues.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    Graph.Invalidate();
                }
            }
        }
        public bool DisplayMinValues
        {
            get
            {
                return _DisplayMinValues;
            }
            set
            {
                if (value != _DisplayMinValues)
                {
                    _DisplayMinValues = value;
                    itemDisplayMinValues.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    Graph.Invalidate();
                }
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Accepts axis indexes 0 to 5 only. Anything else throws before YChannelIDs is touched, so
        /// the reference lines are rebuilt only after a valid assignment.
        /// </summary>
        public void SetYChannel(int axisIdx, ChannelID chanId)
        {
            if (axisIdx >= 0)
            {
                if (axisIdx < 6)
                {
                    YChannelIDs[axisIdx] = chanId;
                }
                else
                {
                    throw new ArgumentException("axis IDX must be less than 6 (there are only six axes to set)");
                }
            }
            else
            {
                throw new ArgumentException("Axis IDX must be zero or greater.");
            }

            //Support for line at AFR or Lambda
            AddAfrReferenceLine();
        }
        /// <summary>
        /// Rebuilds every air-fuel reference line from scratch. airFuelMarkerCount is both the
        /// number of lines placed and the next free annotation slot.
        /// </summary>
        private void AddAfrReferenceLine()
        {
            // The count and the annotation list are reset together so no line is left over from a
            // channel that has since moved off its axis.
            airFuelMarkerCount = 0;
            Graph.PeAnnotation.Line.YAxis.Clear();
            if (AfrReferenceLineEnabled)
            {
                //we need to ensure that the reference lines appear on the 
                //proper axes
                for (int x = 0; x < 6; ++x)
                {
                    bool onRightAxis = false;
                    // onRightAxis comes back through ref and decides whether the line is attached
                    // to the right-hand axis of that graph.
                    int wa = CalculateWorkingAxisFromAxisID(x, ref onRightAxis);
                    // The working axis is set on every pass, even for axes with no AFR or lambda
                    // channel, so the grid state follows the last axis examined.
                    Graph.PeGrid.WorkingAxis = wa;
                    Unit selectedAfr = UnitsManager.GetSelectedUnit(UnitType.AirFuelRatio);
                    // Lines are added only for axes carrying an AFR or lambda channel. The value
                    // drawn follows the selected air-fuel unit, not the channel type.
                    if (YChannelIDs[x] != null)
                    {
                        if (YChannelIDs[x].ChannelType == ChannelTypeID.eAFR
                            || YChannelIDs[x].ChannelType == ChannelTypeID.eLambda)
                        {
                            // With the AFR unit selected the AFR value is drawn. With lambda
                            // selected the lambda value is drawn. Any other unit type adds no line
                            // for that axis.
                            if (selectedAfr.Id.SpecificType == (int)AirToFuelRatioType.eAFR)
                            {
                                Graph.PeAnnotation.Line.YAxis[airFuelMarkerCount] = AfrReferenceLineValue;
                                Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] = LineAnnotationType.Dash;
                                // Adding 1000 to the annotation type ties the dashed line to the
                                // right axis when this axis is the right one of its pair.
                                if (onRightAxis) { Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] += 1000; }
                                Graph.PeAnnotation.Line.YAxisColor[airFuelMarkerCount] = Color.FromArgb(198, 0, 0);
                                Graph.PeAnnotation.Line.YAxisText[airFuelMarkerCount] = "";
                                Graph.PeAnnotation.Line.YAxisAxis[airFuelMarkerCount] = wa;
                                Graph.PeAnnotation.Line.YAxisInFront[airFuelMarkerCount] = AnnotationInFront.InFront;
                                airFuelMarkerCount++;
                            }
                            else if (selectedAfr.Id.SpecificType == (int)AirToFuelRatioType.eLambda)
                            {
                                Graph.PeAnnotation.Line.YAxis[airFuelMarkerCount] = LambdaReferenceLineValue;
                                Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] = LineAnnotationType.Dash;
                                if (onRightAxis) { Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] += 1000; }
                                Graph.PeAnnotation.Line.YAxisColor[airFuelMarkerCount] = Color.FromArgb(198, 0, 0);
                                Graph.PeAnnotation.Line.YAxisText[airFuelMarkerCount] = "";
                                Graph.PeAnnotation.Line.YAxisAxis[airFuelMarkerCount] = wa;
                                Graph.PeAnnotation.Line.YAxisInFront[airFuelMarkerCount] = AnnotationInFront.InFront;
                                airFuelMarkerCount++;
                            }
                        }
                    }
                }
            }
        }

        public void SetXChannel(ChannelID id)
        {
            this.XChannelID = id;
        }
        #endregion

        #region Context Menu Events
        private void ContextMenuManager_ChannelSelected(object sender, ChannelSelectedEventArgs e)
        {
            ChannelID chanId = e.SelectedID;
            // This relies on the enum order, where every Y button sorts before XButtonClicked. The
            // button value is also used directly as a YChannelIDs and ManualAxes index (0 to 5).
            if (ButtonClicked < WhichButtonClicked.XButtonClicked)
            {
                bool allOtherAxesEmpty = true;
                this.Graph.PeGrid.WorkingAxis = 0;  //NOTICE: this is required before evaluating axes emptiness (so hot subsets to not get set)
                if (ChannelDisplayMode == GraphChannelMode.ModeReplay)
                {
                    //this next bit of code is an optimization to evaluate as quickly as possible
                    //whether or not the other axes are empty
                    int axisNumberNow = GetWorkingAxisFromAxisIndex((byte)ButtonClicked);
                    // Each Y channel is checked once per open log, with its file index swapped in.
                    // The inner break only leaves the axis loop, so the outer check stops the file
                    // loop as soon as any data is found.
                    foreach (byte fileidx in OpenLogs.Select(l => l.FileIndex))
                    {
                        // Each graph owns two axes, so numGraphs * 2 covers the visible axes. For
                        // example, 2 graphs means axes 0 to 3.
                        for (int x = 0; x < numGraphs * 2; x++)
                        {
                            if (x != axisNumberNow)
                            {
                                ChannelID id = YChannelIDs[x];
                                if (id != null)
                                {
                                    // The ID is copied before its FileIndex is changed, so the
                                    // entry stored in YChannelIDs keeps its own file index.
                                    id = new ChannelID(id);
                                    id.FileIndex = fileidx;
                                    if (id.IsAvailable() &&
                                        ChannelManager.GetChannelNumSamples(id) > 0)
                                    {
                                        allOtherAxesEmpty = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!allOtherAxesEmpty)
                        {
                            break;
                        }
                    }
                }
                // After the emptiness check, the working axis is moved to the axis whose button
                // was clicked, so the label and scaling below apply to it.
                this.Graph.PeGrid.WorkingAxis = GetWorkingAxisFromAxisIndex((byte)ButtonClicked);
                // Y2, Y4 and Y6 are the right-hand axes of graphs 1 to 3, so their caption goes to
                // the right Y label.
                if (ButtonClicked == WhichButtonClicked.Y2ButtonClicked ||
                    ButtonClicked == WhichButtonClicked.Y4ButtonClicked ||
                    ButtonClicked == WhichButtonClicked.Y6ButtonClicked)
                {
                    this.Graph.PeString.RYAxisLabel = e.Item.Caption;
                }
                else
                {
                    this.Graph.PeString.YAxisLabel = e.Item.Caption;
                }
                if (ChannelDisplayMode == GraphChannelMode.ModeReplay)
                {
                    YChannelIDs[(int)ButtonClicked] = chanId;

                    PutChannelsOnGraph();

                    double min = AxisTemplateManager.GetGraphAxisMin(chanId);
                    double max = AxisTemplateManager.GetGraphAxisMax(chanId);
                    // The template limits are used only when manual scaling is on for this axis
                    // and both limits are finite and differ from the sentinel extremes the
                    // template may return.
                    if (ManualAxes[(int)ButtonClicked] == true &&
                        min != float.MaxValue && min != double.MaxValue && min != double.PositiveInfinity && min != double.NegativeInfinity &&
                        max != float.MinValue && max != double.MinValue && max != double.PositiveInfinity && max != double.NegativeInfinity)
                    {
                        SetManualYAxis((byte)ButtonClicked, min, max);
                    }
                    else
                    {
                        // no axis boundary is explicitly defined, so autoscale since autoscale is the safest option
                        if (allOtherAxesEmpty && this.Graph.ZoomHistory.Count == 0)
                        {
                            AutoScaleAxes();
                        }
                        else
                        {
                            AutoScaleAxis((byte)ButtonClicked);
                        }
                    }
                }
                else if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                {
                    // In live mode the old channel is swapped out first, so the scan below sees
                    // the new assignment.
                    ChannelID IDToRemove = YChannelIDs[(int)ButtonClicked];
                    YChannelIDs[(int)ButtonClicked] = chanId;
                    if (IDToRemove != null)
                    {
                        // The old channel is deactivated and its change event unhooked only if no
                        // other Y axis or the X axis still uses it. Otherwise a shared channel
                        // would stop updating on the other axis.
                        bool found = false;
                        foreach (ChannelID yId in YChannelIDs)
                        {
                            if (yId == IDToRemove)
                            {
                                found = true;
                            }
                        }
                        if (XChannelID == IDToRemove)
                        {
                            found = true;
                        }

                        if (found == false)
                        {
                            ChannelManager.Deactivate(LeaseID, IDToRemove);
                            ChannelManager.UnregisterForOnChangedEvent(IDToRemove, OnChannelChanged);
                        }
                    }
                    if (chanId != null)
                    {
                        ChannelManager.Activate(LeaseID, chanId);
                        ChannelManager.RegisterForOnChangedEvent(chanId, OnChannelChanged);
                    }
                    // The lock waits up to 1000 ms. Resetting the min to double.MaxValue and the
                    // max to double.MinValue makes the first live sample set both limits. The
                    // points and the counter are cleared under the same lock so live updates do
                    // not mix old and new data.
                    using (DisposableLock l = new DisposableLock(lockObj, 1000))
                    {
                        XLiveMin = double.MaxValue;
                        XLiveMax = double.MinValue;
                        for (int x = 0; x < 6; ++x)
                        {
                            YLiveMins[x] = double.MaxValue;
                            YLiveMaxes[x] = double.MinValue;
                        }
                        ClearGraphPoints();
                        RealTimeCounter = 0;
                    }
                }
            }
            else if (ButtonClicked == WhichButtonClicked.XButtonClicked)
            {
                // The previous X channel is kept so it can be released afterwards unless a Y axis
                // still uses it.
                ChannelID chan1 = XChannelID;
                XChannelID = chanId;
                this.Graph.PeString.XAxisLabel = e.Item.Caption;
                if (ChannelDisplayMode == GraphChannelMode.ModeReplay)
                {
                    PutChannelsOnGraph();
                }
                else if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                {
                    if (chan1 != null)
                    {
                        bool found = false;
                        foreach (ChannelID yId in YChannelIDs)
                        {
                            if (yId == chan1)
                            {
                                found = true;
                            }
                        }
                        // XChannelID has already been replaced here, so this matches only when the
                        // same channel was chosen again.
                        if (XChannelID == chan1)
                        {
                            found = true;
                        }

                        if (found == false)
                        {
                            ChannelManager.Deactivate(LeaseID, chan1);
                            ChannelManager.UnregisterForOnChangedEvent(chan1, OnChannelChanged);
                        }
                    }
                    if (chanId != null)
                    {
                        ChannelManager.Activate(LeaseID, chanId);
                        ChannelManager.RegisterForOnChangedEvent(chanId, OnChannelChanged);
                    }
                    using (DisposableLock l = new DisposableLock(lockObj, 1000))
                    {
                        XLiveMin = double.MaxValue;
                        XLiveMax = double.MinValue;
                        for (int x = 0; x < 6; ++x)
                        {
                            YLiveMins[x] = double.MaxValue;
                            YLiveMaxes[x] = double.MinValue;
                        }
                        ClearGraphPoints();
                        RealTimeCounter = 0;
                    }
                }
                // The X axis is always rescaled after an X change, in both modes.
                AutoScaleAxes();
                // With no X channel the display falls back to replay at the current cursor
                // position.
                if (XChannelID == null)
                {
                    PostReplayAtCurrentCursorPosition();
                }
            }
            // These steps run for every channel change: reference lines are rebuilt because the
            // AFR or lambda channel may have moved axes, then the graph is redrawn, the reset
            // image refreshed and listeners notified.
            AddAfrReferenceLine();
            Graph.Invalidate();
            Graph.PeFunction.ReinitializeResetImage();
            GraphChannelChanged();
        }
        private void ContextMenuStripSettings_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            snapCursorItem.Visible = DisplayMaxValues == true;
        }

        private void ContextMenuStripSettings_Opening(object sender, CancelEventArgs e)
        {
            snapCursorItem.Visible = DisplayMaxValues == true;
            for (int i = 0; i < manualScalingToolstripItems.Length; ++i)
            {
                if (i < 6)
                {
                    // The manual scaling items come in pairs, one pair per graph, and only the
                    // pair for the last clicked graph is shown. For example, item 3 gives 3 / 2 =
                    // 1, so it shows for the second graph.
                    manualScalingToolstripItems[i].Visible = (i / 2 == LastGraphClicked);
                }
            }
            // With the axes locked, the right axis follows the left one, so it cannot be
            // autoscaled on its own.
            itemAutoScaleRightAxis.Enabled = !AxesLocked;
        }
        #endregion

        #region Dispose()
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    #region Clean up Managed
                    // Only live mode holds channel activations, so only live mode releases them
                    // here.
                    if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                    {
                        // Each release is wrapped on its own so one failing channel does not stop
                        // the rest from being released.
                        try
                        {
                            if (XChannelID != null)
                            {
                                ChannelManager.Deactivate(LeaseID, XChannelID);
                                ChannelManager.UnregisterForOnChangedEvent(XChannelID, OnChannelChanged);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        for (int x = 0; x < 6; ++x)
                        {
                            try
                            {
                                if (YChannelIDs[x] != null)
                                {
                                    ChannelManager.Deactivate(LeaseID, YChannelIDs[x]);
                                    ChannelManager.UnregisterForOnChangedEvent(YChannelIDs[x], OnChannelChanged);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // The tick handler is unhooked before the timer is stopped and disposed, so no
                    // tick runs against a half-disposed manager.
                    LiveUpdateTimer.Tick -= LiveUpdateTimer_Tick;
                    LiveUpdateTimer.Enabled = false;
                    LiveUpdateTimer.Dispose();

                    #region **DO THESE EARLY******************

                    // Graph and channel manager events are unhooked before the menus are disposed,
                    // so no late event reaches a disposed menu item.
                    Graph.PeXAxisLabel -= GraphXAxisLabelClick;
                    Graph.PeYAxisLabel -= GraphYAxisLabelClick;
                    Graph.MouseClick -= GraphMouseClick;
                    Graph.MouseUp -= GraphMouseUp;
                    Graph.PeTableAnnotation -= GraphTableAnnotationClicked;
                    Graph.PeParamUpdate -= GraphParamUpdate;
                    Graph.PeTAMoved -= graph_PeTAMoved;
                    Graph.Resize -= Graph_Resize;
                    Graph.PeTableAnnotation -= Graph_PeTableAnnotation;
                    Graph.KeyDown -= Graph_KeyDown;

                    this.Graph.MinMaxChanged -= Graph_MinMaxChanged;
                    this.Graph.CursorPositionChanged -= Graph_CursorPositionChanged;
                    ChannelCalculatorManager.OnCorrectionFactorChanged -= OnCorrectionFactorChanged;
                    ChannelManager.ChannelListChanged -= OnChannelListChanged;
                    ChannelManager.ChannelSelectionChanged -= OnChannelSelectionChanged;
                    ChannelManager.FileAdded -= OnFileAdded;
                    ChannelManager.SamplingChanged -= ChannelManager_SamplingChanged;
                    // The lease is released after the per-channel deactivations above, which still
                    // use LeaseID.
                    ChannelManager.ReleaseLease(LeaseID);
                    #endregion

                    PopupMenuChannels.Dispose();

                    this.itemDisplayMaxValues.Dispose();
                    this.itemDisplayMinValues.Dispose();
                    this.itemDisplayAvgValues.Dispose();
                    this.itemDisplayConditions.Dispose();
                    this.itemDisplayRunName.Dispose();
                    this.itemDisplayTitle.Dispose();
                    this.itemDisplayAreaUnderCurve.Dispose();
                    this.itemDisplayNothing.Dispose();
                    this.itemAutoScaleLeftAxis.Dispose();
                    this.itemAutoScaleRightAxis.Dispose();
                    this.itemDoubleGraph.Dispose();
                    this.itemLockAxes.Dispose();
                    this.itemLockAxesLive.Dispose();
                    this.itemManualScaling.Dispose();
                    this.itemShowCursor.Dispose();
                    this.itemSingleGraph.Dispose();
                    this.itemTripleGraph.Dispose();
                    this.snapCursorItem.Dispose();
                    this.snapCursorLeftItem.Dispose();
                    this.snapCursorRightItem.Dispose();
                    ContextMenuStripSettings.Dispose();
                    LiveGraphMenu.Dispose();
                    ContextEditMenuStripSettings_Trim.Dispose();
                    ContextEditMenuStripSettings_Shift.Dispose();
                    PermissionManager.PermissionsChanged -= FeaturePermissions_PermissionsChanged;
                    #endregion
                }
            }
            // disposed is set on both paths, so a second Dispose call does nothing.
            disposed = true;
        }

        #endregion
        #endregion
        #region private members and properties
        #region Properties
        public int AnnotationPrecision
        {
            get
            {
                return Graph.AnnotationPrecision;
            }
            set
            {
                Graph.AnnotationPrecision = value;
                Graph.CustomGraphDrawCursor();
                BuildTableAnnotations();
                // All three tables are redrawn, whatever the number of graphs shown.
                for (int idx = 0; idx < 3; idx++) Graph.PeFunction.DrawTable(idx);
                Graph.PeFunction.ReinitializeResetImage();
                Graph.Invalidate();
            }
        }
        private ToolStripMenuItem CreateGraphOptionsSubMenu()
        {
            ToolStripMenuItem graphOptionsSubMenuItem = new ToolStripMenuItem("Graph Options".Localize())
            {
                ShortcutKeyDisplayString = "Alt+Enter",
                Image = Properties.Resources.graph_option_16
            };
            ContextMenuStripSettings.Items.Add(graphOptionsSubMenuItem);
            graphOptionsSubMenuItem.Click += OnOpenGraphOptionsRequest;
            return graphOptionsSubMenuItem;
        }
        public int TableFontSize
        {
            get
            {
                return Graph.PeAnnotation.Table.TextSize;
            }
            set
            {
                // The text size is applied to all three tables so hidden graphs keep the size when
                // shown. Only the visible tables are redrawn.
                for (int idx = 0; idx < 3; idx++)
                {
                    Graph.PeAnnotation.Table.Working = idx;
                    Graph.PeAnnotation.Table.TextSize = value;
                }                
                for (int idx = 0; idx < numGraphs; idx++) Graph.PeFunction.DrawTable(idx);
                Graph.PeFunction.ReinitializeResetImage();
                Graph.Invalidate();
            }
        }
        public Gigasoft.ProEssentials.Enums.FontSize AxisFontSize
        {
            get
            {
                return Graph.PeFont.FontSize;
            }
            set
            {
                // Font size is set per axis, so all six working axes are visited. The global size
                // control is then fixed at 0.6.
                for (int idx = 0; idx < 6; idx++)
                {
                    Graph.PeGrid.WorkingAxis = idx;
                    Graph.PeFont.FontSize = value;
                }
                Graph.PeFont.SizeGlobalCntl = 0.6f;
                Graph.PeFunction.ReinitializeResetImage();
            }
        }


        public int SelectedRow { get; set; }

        private void snapCursorRightItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = "";
                // SelectedRow indexes the open logs. A row with no file is ignored, and the
                // double-click handler is then called with column 5 (right) or column 2 (left) to
                // snap the cursor.
                if (SelectedRow >= 0 && SelectedRow < OpenLogs.Count())
                {fileName = OpenLogs.ElementAt(SelectedRow).FileName;}
                if (!string.IsNullOrEmpty(fileName))
                {
                    Graph_PeTableAnnotation(sender,
                        new TableAnnotationEventArgs(true, LastGraphClicked, SelectedRow, 5));
                }
            }
            catch (ArgumentException)
            {
                // nothing to do, just don't crash
            }
        }

        private void snapCursorLeftItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = "";
                if (SelectedRow >= 0 && SelectedRow < OpenLogs.Count())
                {fileName = OpenLogs.ElementAt(SelectedRow).FileName;}
                if (!string.IsNullOrEmpty(fileName))
                {
                    Graph_PeTableAnnotation(sender,
                        new TableAnnotationEventArgs(true, LastGraphClicked, SelectedRow, 2));
                }
            }
            catch (ArgumentException)
            {
                // nothing to do, just don't crash
            }
        }

        #region Event Handlers
        private void Graph_PeTableAnnotation(object sender, TableAnnotationEventArgs e)
        {
            if (e.DoubleClick)
            {
                // maxAxisXValues is indexed [row, table]. Column 2 reads the table slot itself and
                // column 5 reads table + 3, so left values sit in slots 0 to 2 and right values in
                // 3 to 5. double.MaxValue means no maximum was recorded, so the cursor stays where
                // it is.
                if (e.RowIndex < maxAxisXValues.GetLength(0) &&
                    e.WorkingTable < maxAxisXValues.GetLength(1))
                {
                    if (e.ColumnIndex == 2)
                    {
                        if (maxAxisXValues[e.RowIndex, e.WorkingTable] != double.MaxValue)
                        {
                            this.Graph.CursorPosition = maxAxisXValues[e.RowIndex, e.WorkingTable];
                        }
                    }
                    else if (e.ColumnIndex == 5)
                    {
                        if (maxAxisXValues[e.RowIndex, e.WorkingTable + 3] != double.MaxValue)
                        {
                            this.Graph.CursorPosition = maxAxisXValues[e.RowIndex, e.WorkingTable + 3];
                        }
                    }
                }
                // The cursor is redrawn on every double-click, even when it did not move.
                this.Graph.CustomGraphDrawCursor();
            }
        }

        #region Handle table annotations moving when the Graph Resizes
        private void Graph_Resize(object sender, EventArgs e)
        {
            // Each visible graph's table is brought back inside its bounds. Both the working axis
            // and the working table must point at the same graph first.
            for (int x = 0; x < numGraphs; ++x)
            {
                Graph.PeGrid.WorkingAxis = x;
                Graph.PeAnnotation.Table.Working = x;
                ensureCurrentTableAnnotationBounds();                
            }
        }
        #endregion

        #region Implements Supression of Autoscale Option
        public void SupressNextAutoscale()
        {
            // This only sets the flag. Whatever reads SupressAutoscale decides when to skip and
            // reset it.
            SupressAutoscale = true;
        }

        #endregion
        #endregion

        public int Smoothing
        {
            get
            {
                return smoothing;
            }
            set
            {
                if (smoothing != value)
                {
                    smoothing = value;
                    SetMainTitleText();
                    // Replay replots immediately. Live only clears under the lock and restarts the
                    // counter, so new samples are smoothed from scratch.
                    if (ChannelDisplayMode == GraphChannelMode.ModeReplay)
                    {
                        ClearGraphPoints();
                        PutChannelsOnGraph();
                    }
                    else
                    {
                        using (DisposableLock l = new DisposableLock(lockObj, 1000))
                        {
                            ClearGraphPoints();
                            RealTimeCounter = 0;
                        }
                    }
                    OnPropertyChanged("Smoothing");
                }
            }
        }

        public int NumGraphs
        {
            get
            {
                return numGraphs;
            }
            set
            {
                // The value is clamped to 1 to 3. For example, 0 becomes 1 and 5 becomes 3.
                value = Math.Min(3, value);
                value = Math.Max(1, value);
                // The value is also compared with Graph.numGraphs so the manager and the control
                // get back in step even when the stored value already matches.
                if ((numGraphs != value) ||
                    (value != Graph.numGraphs))
                {
                    numGraphs = value;
                    Graph.numGraphs = value;
                    if (value == 1)
                    {
                        itemSingleGraph.Checked = true;
                        itemDoubleGraph.Checked = false;
                        itemTripleGraph.Checked = false;
                    }
                    else if (value == 2)
                    {
                        itemSingleGraph.Checked = false;
                        itemDoubleGraph.Checked = true;
                        itemTripleGraph.Checked = false;
                    }
                    else if (value == 3)
                    {
                        itemSingleGraph.Checked = false;
                        itemDoubleGraph.Checked = false;
                        itemTripleGraph.Checked = true;
                    }
                    if (ChannelDisplayMode == GraphChannelMode.ModeReplay)
                    {
                        PutChannelsOnGraph();
                        AutoScaleAxes();
                    }
                    else
                    {
                        SetupGraphAxesAndSubsetsForLiveMode();
                    }
                }
            }
        }
        public bool AxesLocked
        {
            get
            {
                return axesLocked;
            }
            set
            {
                if (axesLocked != value)
                {
                    axesLocked = value;
                    UpdateManualScalingState();
                    AutoScaleAxes();
                }
            }
        }
        private void UpdateManualScalingState()
        {
            // Odd indexes are the right-axis items. While the axes are locked each one is disabled
            // and takes the left axis's manual maximum and scaling. For example, item 1 copies
            // from item 0.
            for (int i = 1; i < manualScalingToolstripItems.Length; i += 2)
            {
                manualScalingToolstripItems[i].Enabled = !axesLocked;
                if (axesLocked)
                {
                    yManualMaxes[i] = yManualMaxes[i - 1];
                    SetManualScaling(i, GetManualScaling(i - 1), false);
                }
            }
        }
        public bool ManualXAxis
        {
            get
            {
                return manualXAxis;
            }
            set
            {
                if (manualXAxis != value)
                {
                    manualXAxis = value;
                    // Index 6 is one past the six Y axes, so only that axis is rescaled, not all
                    // of them.
                    AutoScaleAxes(6);
                }
            }
        }
        public bool MarkDataPoints
        {
            get
            {
                return markDataPoints;
            }
            set
            {
                if (value != markDataPoints)
                {
                    markDataPoints = value;
                    // The plot flag is set before the replot so the new points are drawn with or
                    // without markers.
                    this.Graph.PePlot.MarkDataPoints = markDataPoints;
                    PutChannelsOnGraph();
                }
            }
        }
        public bool DisplayNegative
        {
            get
            {
                return displayNegative;
            }
            set
            {
                if (value != displayNegative)
                {
                    displayNegative = value;
                    AutoScaleAxes();
                }
            }
        }

        #endregion

        #endregion
    }
}
