using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DORLATIX.Channels;
using DORLATIX.Channels.Calculated;
using DORLATIX.Channels.Replay;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Graph;
using DORLATIX.Localization;
using DORLATIX.Security;
using DORLATIX.Utils;

namespace DORLATIX.Controls.Managers.Graph
{
    /// <summary>
    /// The core of the 2-D graph manager: it drives a CustomPeGraph with up to three stacked
    /// graphs, each with a left and a right Y axis (axis slots 0-5: 2g left, 2g+1 right) over one X
    /// axis (a channel, or time when none). In replay mode it plots the opened runs' channels, one
    /// subset per axis and file; in live mode a timer adds the newest sample of each channel as a
    /// point of a scrolling trace. The other pieces hold the axis menus, scaling, tables, edits,
    /// export and templates.
    /// </summary>
    public partial class GraphManager : INotifyPropertyChanged, IDisposable
    {
        /// <summary>The label of a user-calculated channel.</summary>
        private const string USER_CHANNEL_FORMAT = "⁺({0})";
        /// <summary>How far a gear ratio may wander within one segment, and the shortest segment kept (seconds).</summary>
        private const double SingleGearRatio_SegmentToleranceBand = 0.2;
        private const double SingleGearRatio_MinimumSegmentTime = 1.0;
        /// <summary>Points of a live trace before it scrolls, and the live refresh interval (ms).</summary>
        private const int LivePoints = 600;
        private const int LiveUpdateMillis = 100;

        #region Fields
        private readonly object lockObj = new object();
        private readonly Guid LeaseID;
        private bool disposed;

        private GraphChannelMode channelDisplayMode = GraphChannelMode.ModeReplay;
        private int numGraphs = 1;
        private int oldNumGraphs;
        private int smoothing;
        private bool useLegacySmoothing;
        private bool axesLocked;
        private bool manualXAxis;
        private bool markDataPoints;
        private bool displayNegative;
        private bool SupressAutoscale;
        private bool _UseDottedRightAxisLine;

        private double afrRefLineVal = 14.7;
        private double lambdaRefLineVal = 1.0;
        private bool afrRefLineEnabled;
        private int airFuelMarkerCount;
        private double preferredMinForAFR = 10;
        private double preferredMaxForAFR = 18;
        private double preferredMinForLambda = 0.7;
        private double preferredMaxForLambda = 1.3;

        private bool _DisplayAuc;
        private bool _DisplayAvgValues;
        private bool _DisplayMinValues;
        private bool _DisplayMaxValues;
        private bool _DisplayConditions;
        private bool _DisplayRunName;
        private bool _DisplayTitle;
        private bool _DisplayLocalMaxValues;
        private bool? _lastDisplayNothingState;

        /// <summary>The channel of each Y axis slot (0-5) and of the X axis (null: time).</summary>
        private readonly ChannelID[] YChannelIDs = new ChannelID[6];
        private ChannelID XChannelID;

        /// <summary>Manual scaling of each Y axis slot and of X, and the ranges used then.</summary>
        private readonly bool[] ManualAxes = new bool[6];
        private readonly double[] yManualMins = new double[6];
        private readonly double[] yManualMaxes = { 100, 100, 100, 100, 100, 100 };
        private double xManualMin;
        private double xManualMax = 100;

        /// <summary>Per axis slot and file: the subset plotted and its statistics.</summary>
        private readonly AxisInfoLookup axisValues = new AxisInfoLookup();
        private int axisIndex;
        /// <summary>X of each file's maximum, [file, graph] for left axes and [file, graph + 3] for right.</summary>
        private double[,] maxAxisXValues = new double[1, 6];
        private readonly int[] TableAnnotationX = new int[3];
        private readonly int[] TableAnnotationY = new int[3];
        /// <summary>Where the user left each graph's table, as a fraction of its axis rectangle.</summary>
        private readonly PointF[] InfoBoxLocationRatios = { new PointF(0.02f, 0.02f), new PointF(0.02f, 0.02f), new PointF(0.02f, 0.02f) };
        private readonly StringBuilder annotationBuilder = new StringBuilder();

        /// <summary>The run conditions the tables show: dyno room temperature, pressure, humidity and the correction factor.</summary>
        private readonly ChannelID temp1Chan = new ChannelID(SourceTypeID.Dyno, 0, 911);
        private readonly ChannelID pressureChan = new ChannelID(SourceTypeID.Dyno, 0, 912);
        private readonly ChannelID humidityChan = new ChannelID(SourceTypeID.Dyno, 0, 913);
        private readonly ChannelID correctionChan = new ChannelID(SourceTypeID.Computed, 0, 0x7010);

        private List<GearRatioSegment> segs = new List<GearRatioSegment>();
        private CSVFileFactory _CSVFileFactory;

        /// <summary>Live mode: the newest sample of each channel (Y smoothed), the live extremes and the next point.</summary>
        private readonly System.Windows.Forms.Timer LiveUpdateTimer = new System.Windows.Forms.Timer();
        private Sample XRecentSample;
        private readonly Sample[] YRecentSamples = new Sample[6];
        private readonly Sample[] YRecentSamplesUnsmoothed = new Sample[6];
        private double XLiveMin = double.MaxValue;
        private double XLiveMax = double.MinValue;
        private readonly double[] YLiveMins = { double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue, double.MaxValue };
        private readonly double[] YLiveMaxes = { double.MinValue, double.MinValue, double.MinValue, double.MinValue, double.MinValue, double.MinValue };
        private int RealTimeCounter;
        private DateTime liveStartTime;
        private DateTime lastLiveTime;

        /// <summary>Mouse state between press and release on the graph.</summary>
        private bool mouseDown;
        private bool touchedXLabel;
        private bool touchedYLabel;
        private WhichButtonClicked ButtonClicked = WhichButtonClicked.None;

        /// <summary>The channel menu of the axis labels.</summary>
        private readonly BarManager BarManagerChannels = new BarManager();
        private readonly PopupMenu PopupMenuChannels = new PopupMenu();
        private readonly GraphContextMenuManager contextMenuManager;

        /// <summary>The graph's right-click menus: replay, live, and the trim and shift edit menus.</summary>
        private readonly ContextMenuStrip ContextMenuStripSettings = new ContextMenuStrip();
        private readonly ContextMenuStrip LiveGraphMenu = new ContextMenuStrip();
        private readonly ContextMenuStrip ContextEditMenuStripSettings_Trim = new ContextMenuStrip();
        private readonly ContextMenuStrip ContextEditMenuStripSettings_Shift = new ContextMenuStrip();
        private ToolStripMenuItem itemLockAxes, itemLockAxesLive, itemShowCursor, itemManualScaling, itemAutoScaleLeftAxis,
            itemAutoScaleRightAxis, itemSingleGraph, itemDoubleGraph, itemTripleGraph, itemDisplayNothing, itemDisplayRunName,
            itemDisplayTitle, itemDisplayConditions, itemDisplayMaxValues, itemDisplayMinValues, itemDisplayAvgValues,
            itemDisplayAreaUnderCurve, snapCursorItem, snapCursorLeftItem, snapCursorRightItem, itemEnableAfrReference, itemMarkPoints;
        /// <summary>The manual scaling items: Y slots 0-5 (left and right of each graph) and X (6).</summary>
        private ToolStripMenuItem[] manualScalingToolstripItems;
        #endregion

        /// <summary>Raised with the name of a property that changed.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with a copy of a channel's samples before they are plotted, so a container can filter them.</summary>
        public event CustomFilterChannelDataHandler CustomFilterChannelData;

        /// <summary>Takes over the graph: its menus, mouse and keys, and the channel registry's notices. It starts in replay mode.</summary>
        public GraphManager(CustomPeGraph graph)
        {
            Graph = graph;
            LeaseID = ChannelManager.CreateLease(false);

            PopupMenuChannels.Manager = BarManagerChannels;
            contextMenuManager = new GraphContextMenuManager(PopupMenuChannels);
            contextMenuManager.ChannelSelected += ContextMenuManager_ChannelSelected;
            BuildMenus();

            Graph.numGraphs = numGraphs;
            Graph.PeGrid.Configure.ManualXAxisTick = 100;
            Graph.PePlot.MarkDataPoints = markDataPoints;
            itemSingleGraph.Checked = true;

            Graph.PeXAxisLabel += GraphXAxisLabelClick;
            Graph.PeYAxisLabel += GraphYAxisLabelClick;
            Graph.MouseClick += GraphMouseClick;
            Graph.MouseDown += Graph_MouseDown;
            Graph.MouseUp += GraphMouseUp;
            Graph.PeTableAnnotation += GraphTableAnnotationClicked;
            Graph.PeParamUpdate += GraphParamUpdate;
            Graph.PeTAMoved += graph_PeTAMoved;
            Graph.Resize += Graph_Resize;
            Graph.PeTableAnnotation += Graph_PeTableAnnotation;
            Graph.KeyDown += Graph_KeyDown;
            Graph.MinMaxChanged += Graph_MinMaxChanged;
            Graph.CursorPositionChanged += Graph_CursorPositionChanged;
            ChannelCalculatorManager.OnCorrectionFactorChanged += OnCorrectionFactorChanged;
            ChannelManager.ChannelListChanged += OnChannelListChanged;
            ChannelManager.ChannelSelectionChanged += OnChannelSelectionChanged;
            ChannelManager.FileAdded += OnFileAdded;
            ChannelManager.SamplingChanged += ChannelManager_SamplingChanged;
            PermissionManager.PermissionsChanged += FeaturePermissions_PermissionsChanged;
            FeaturePermissions_PermissionsChanged(default(PERMISSION_LEVEL));

            LiveUpdateTimer.Interval = LiveUpdateMillis;
            LiveUpdateTimer.Tick += LiveUpdateTimer_Tick;

            ClearAxes();
            SetMainTitleText();
            AutoScaleAxes();
        }

        /// <summary>The graph this manager drives.</summary>
        public CustomPeGraph Graph { get; }

        /// <summary>
        /// Replay (the opened runs) or live (the channels as they stream). Going live activates the
        /// plotted channels under this manager's lease and starts the live trace; leaving live mode
        /// releases them and plots the runs again.
        /// </summary>
        public GraphChannelMode ChannelDisplayMode
        {
            get { return channelDisplayMode; }
            set
            {
                if (value == channelDisplayMode)
                    return;
                if (channelDisplayMode == GraphChannelMode.ModeLive)
                    SetLiveChannelsActive(false);
                channelDisplayMode = value;
                LiveUpdateTimer.Enabled = value == GraphChannelMode.ModeLive;
                SetMainTitleText();
                ShowChannels(value == GraphChannelMode.ModeLive);
                OnPropertyChanged("ChannelDisplayMode");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Menus
        private ToolStripMenuItem MenuItem(ToolStrip menu, string text, EventHandler click, Image image = null)
        {
            var item = new ToolStripMenuItem(text.Localize(true), image, click);
            menu?.Items.Add(item);
            return item;
        }

        private void BuildMenus()
        {
            // Items[1] must stay the cursor item: ShowCursorItemClicked reads it by index.
            itemLockAxes = MenuItem(ContextMenuStripSettings, "Lock Axes", LockAxesItemClicked, Properties.Resources.lock_axes_16);
            itemShowCursor = MenuItem(ContextMenuStripSettings, "Show Cursor", ShowCursorItemClicked, Properties.Resources.show_cursor_16);
            itemManualScaling = MenuItem(ContextMenuStripSettings, "Manual Scaling", null, Properties.Resources.manual_scaling_16);
            string[] axisNames = { "Graph 1 Left Axis", "Graph 1 Right Axis", "Graph 2 Left Axis", "Graph 2 Right Axis", "Graph 3 Left Axis", "Graph 3 Right Axis", "X Axis" };
            manualScalingToolstripItems = new ToolStripMenuItem[axisNames.Length];
            for (int i = 0; i < axisNames.Length; i++)
            {
                manualScalingToolstripItems[i] = new ToolStripMenuItem(axisNames[i].Localize(true), null, ManualScalingItemClicked) { Tag = i };
                itemManualScaling.DropDownItems.Add(manualScalingToolstripItems[i]);
            }
            MenuItem(ContextMenuStripSettings, "Auto Scale Axes", AutoScaleAxesItemClicked, Properties.Resources.auto_scale_axes_16);
            itemAutoScaleLeftAxis = MenuItem(ContextMenuStripSettings, "Auto Scale Left Axis", AutoScaleLeftAxisItemClicked, Properties.Resources.Autoscale_this_left_16);
            itemAutoScaleRightAxis = MenuItem(ContextMenuStripSettings, "Auto Scale Right Axis", AutoScaleRightAxisItemClicked, Properties.Resources.Autoscale_this_right_16);
            MenuItem(ContextMenuStripSettings, "Unzoom", UnzoomGraphItemClicked, Properties.Resources.mouse_zoom_16);
            ContextMenuStripSettings.Items.Add(new ToolStripSeparator());
            itemSingleGraph = MenuItem(ContextMenuStripSettings, "Single Graph", SingleGraphItemClick);
            itemDoubleGraph = MenuItem(ContextMenuStripSettings, "Double Graph", DoubleGraphItemClick);
            itemTripleGraph = MenuItem(ContextMenuStripSettings, "Triple Graph", TripleGraphItemClick);
            ContextMenuStripSettings.Items.Add(new ToolStripSeparator());
            itemDisplayNothing = MenuItem(ContextMenuStripSettings, "Display Nothing", itemDisplayNothing_Click);
            itemDisplayRunName = MenuItem(ContextMenuStripSettings, "Display Run Name", itemDisplayRunName_Click);
            itemDisplayTitle = MenuItem(ContextMenuStripSettings, "Display Title", itemDisplayTitle_Click);
            itemDisplayConditions = MenuItem(ContextMenuStripSettings, "Display Conditions", itemDisplayConditions_Click);
            itemDisplayMaxValues = MenuItem(ContextMenuStripSettings, "Display Max Values", itemDisplayMaxValues_Click);
            itemDisplayMinValues = MenuItem(ContextMenuStripSettings, "Display Min Values", itemDisplayMinValues_Click);
            itemDisplayAvgValues = MenuItem(ContextMenuStripSettings, "Display Average Values", itemDisplayAvgValues_Click);
            itemDisplayAreaUnderCurve = MenuItem(ContextMenuStripSettings, "Display Area Under Curve", itemDisplayAreaUnderCurve_Click, Properties.Resources.display_auc_16);
            snapCursorItem = MenuItem(ContextMenuStripSettings, "Snap Cursor To Max", null);
            snapCursorLeftItem = MenuItem(null, "Left Axis", snapCursorLeftItem_Click);
            snapCursorRightItem = MenuItem(null, "Right Axis", snapCursorRightItem_Click);
            snapCursorItem.DropDownItems.Add(snapCursorLeftItem);
            snapCursorItem.DropDownItems.Add(snapCursorRightItem);
            ContextMenuStripSettings.Items.Add(new ToolStripSeparator());
            itemEnableAfrReference = MenuItem(ContextMenuStripSettings, "AFR Reference Line", EnableAfrReferenceItemClick);
            itemMarkPoints = MenuItem(ContextMenuStripSettings, "Mark Data Points", ItemMarkPointsClick);
            CreateGraphOptionsSubMenu();
            ContextMenuStripSettings.Opening += ContextMenuStripSettings_Opening;
            ContextMenuStripSettings.ItemClicked += ContextMenuStripSettings_ItemClicked;

            itemLockAxesLive = MenuItem(LiveGraphMenu, "Lock Axes", (s, e) => { AxesLocked = !AxesLocked; itemLockAxesLive.Checked = AxesLocked; }, Properties.Resources.lock_axes_16);

            MenuItem(ContextEditMenuStripSettings_Trim, "Remove Data Before Marker", (s, e) => { Graph.ActionData.EditRegion = eEditRegion.Before; EditModeContextMenuItemClicked(s, e); });
            MenuItem(ContextEditMenuStripSettings_Trim, "Remove Data After Marker", (s, e) => { Graph.ActionData.EditRegion = eEditRegion.After; EditModeContextMenuItemClicked(s, e); });
            ContextEditMenuStripSettings_Trim.Paint += itemEditModeContextData_Paint;
            MenuItem(ContextEditMenuStripSettings_Shift, "Shift Data", EditModeContextMenuItemClicked);
        }
        #endregion

        #region Plotting helpers
        /// <summary>Marks every point of every subset empty (double.MaxValue).</summary>
        private void ClearGraphPoints()
        {
            int subsets = Graph.PeData.Subsets;
            int points = Graph.PeData.Points;
            for (int s = 0; s < subsets; s++)
            {
                for (int p = 0; p < points; p++)
                {
                    Graph.PeData.Xii[s, p] = double.MaxValue;
                    Graph.PeData.Yii[s, p] = double.MaxValue;
                }
            }
        }

        /// <summary>Makes room for the longest plotted channel of the opened runs (at least one point).</summary>
        private void SetNumGraphPoints()
        {
            int points = 1;
            foreach (byte fileIndex in ChannelManager.GetUsedFileIndexes())
            {
                for (int axis = 0; axis < 2 * numGraphs; axis++)
                {
                    if (YChannelIDs[axis] != null)
                        points = Math.Max(points, ChannelManager.GetChannelNumSamples(new ChannelID(YChannelIDs[axis]) { FileIndex = fileIndex }));
                }
            }
            Graph.PeData.Points = points;
        }

        /// <summary>
        /// Replay layout: each axis slot gets one subset per opened run plus a spare (see
        /// GetPeGraphSubsetIndex), so a graph holds the subsets of its two axes.
        /// </summary>
        private void SetupGraphAxes()
        {
            int perAxis = ChannelManager.GetUsedFileIndexes().Count + 1;
            Graph.PeGrid.MultiAxesSubsets.Clear();
            Graph.PeData.Subsets = 2 * numGraphs * perAxis;
            for (int g = 0; g < numGraphs; g++)
                Graph.PeGrid.MultiAxesSubsets[g] = 2 * perAxis;
            if (numGraphs != oldNumGraphs)
            {
                float[] shares = numGraphs == 1 ? new[] { 1f } : numGraphs == 2 ? new[] { 0.5f, 0.5f } : new[] { 0.37f, 0.37f, 0.26f };
                for (int g = 0; g < shares.Length; g++)
                    Graph.PeGrid.MultiAxesProportions[g] = shares[g];
                oldNumGraphs = numGraphs;
            }
            // Subsets of the new layout start empty, so an axis with no channel draws nothing.
            ClearGraphPoints();
        }

        /// <summary>After a plot: lists the subsets of the selected runs, whose traces the graph draws thicker.</summary>
        private void CreateGraphSubsetIndexList()
        {
            List<byte> selected = ChannelManager.GetSelectedFileIndices();
            foreach (byte fileIndex in ChannelManager.GetUsedFileIndexes())
            {
                for (int axis = 0; axis < 2 * numGraphs; axis++)
                {
                    if (YChannelIDs[axis] != null && selected.Contains(fileIndex))
                        Graph.PeLegend.SubsetLineTypes[GetPeGraphSubsetIndex(axis, fileIndex)] = SelectedLineType;
                }
            }
        }

        /// <summary>With time on X, the opened runs are replayed at the cursor (its time from a run's start).</summary>
        private void PostReplayAtCurrentCursorPosition()
        {
            if (ChannelDisplayMode != GraphChannelMode.ModeLive && XChannelID == null)
            {
                double millis = UnitsManager.ConvertFromSelected(Unit.Time.ms, Graph.CursorPosition);
                if (millis >= 0 && millis < TimeSpan.MaxValue.TotalMilliseconds)
                    ChannelReplayManager.PostReplay(DateTime.MinValue + TimeSpan.FromMilliseconds(millis));
            }
        }

        /// <summary>Runs on the graph's thread (at once when already there).</summary>
        private void OnGraphThread(Action action)
        {
            if (Graph.IsHandleCreated && Graph.InvokeRequired)
                Graph.BeginInvoke(action);
            else
                action();
        }
        #endregion

        #region Channel registry notices
        private void OnChannelListChanged(IEnumerable<ChannelID> ids, bool added)
        {
            OnChannelSelectionChanged();
        }

        /// <summary>Replay: the opened runs' channels are plotted again.</summary>
        private void OnChannelSelectionChanged()
        {
            OnGraphThread(() =>
            {
                if (!disposed && ChannelDisplayMode != GraphChannelMode.ModeLive)
                    PutChannelsOnGraph();
            });
        }

        /// <summary>A run was opened: it is plotted (picking default channels when it is the only one) and the axes rescaled.</summary>
        private void OnFileAdded(byte fileIndex)
        {
            OnGraphThread(() =>
            {
                if (disposed || ChannelDisplayMode == GraphChannelMode.ModeLive)
                    return;
                SmartSelectDefaultAxesChannels();
                PutChannelsOnGraph();
                AutoScaleAxes();
            });
        }

        /// <summary>Logging started or stopped: the live trace starts again.</summary>
        private void ChannelManager_SamplingChanged(object sender, EventArgs e)
        {
            OnGraphThread(() =>
            {
                if (!disposed && ChannelDisplayMode == GraphChannelMode.ModeLive)
                    ResetLiveTrace();
            });
        }

        private void Graph_CursorPositionChanged(object sender, EventArgs e)
        {
            PostReplayAtCurrentCursorPosition();
        }
        #endregion

        #region Live mode
        /// <summary>Activates (or releases) the plotted channels under the lease and their change notices.</summary>
        private void SetLiveChannelsActive(bool active)
        {
            foreach (ChannelID id in YChannelIDs.Concat(new[] { XChannelID }).Where(i => i != null).Distinct())
            {
                if (active)
                {
                    ChannelManager.Activate(LeaseID, id);
                    ChannelManager.RegisterForOnChangedEvent(id, OnChannelChanged);
                }
                else
                {
                    ChannelManager.Deactivate(LeaseID, id);
                    ChannelManager.UnregisterForOnChangedEvent(id, OnChannelChanged);
                }
            }
        }

        private void ResetLiveTrace()
        {
            using (DisposableLock l = new DisposableLock(lockObj, 1000))
            {
                XLiveMin = double.MaxValue;
                XLiveMax = double.MinValue;
                for (int x = 0; x < 6; ++x)
                {
                    YLiveMins[x] = double.MaxValue;
                    YLiveMaxes[x] = double.MinValue;
                }
                Graph.PeData.Points = LivePoints;
                ClearGraphPoints();
                RealTimeCounter = 0;
            }
        }

        /// <summary>
        /// Adds one point to each live trace when a newer sample arrived: Y is the channel's newest
        /// (smoothed) value, X the X channel's newest value or the milliseconds since the trace
        /// began. A full trace scrolls left. Then the axes follow the live extremes.
        /// </summary>
        private void LiveUpdateTimer_Tick(object sender, EventArgs e)
        {
            if (disposed || ChannelDisplayMode != GraphChannelMode.ModeLive)
                return;
            using (DisposableLock l = new DisposableLock(lockObj, 0))
            {
                if (!l.Taken)
                    return;
                Sample[] recent = YRecentSamples.Take(2 * numGraphs).Select((s, i) => YChannelIDs[i] != null ? s : null).ToArray();
                DateTime newest = recent.Where(s => s != null).Select(s => s.Time).DefaultIfEmpty(DateTime.MinValue).Max();
                if (newest == DateTime.MinValue || newest <= lastLiveTime)
                    return;
                if (RealTimeCounter == 0)
                    liveStartTime = newest;
                lastLiveTime = newest;

                double x;
                if (XChannelID != null)
                {
                    if (XRecentSample == null || !XRecentSample.IsValid())
                        return;
                    x = XRecentSample.Value;
                }
                else
                {
                    x = UnitsManager.ConvertToSelected(Unit.Time.ms, (newest - liveStartTime).TotalMilliseconds);
                }

                int point = RealTimeCounter;
                if (point >= LivePoints)
                {
                    for (int s = 0; s < 2 * numGraphs; s++)
                    {
                        for (int p = 1; p < LivePoints; p++)
                        {
                            Graph.PeData.Xii[s, p - 1] = Graph.PeData.Xii[s, p];
                            Graph.PeData.Yii[s, p - 1] = Graph.PeData.Yii[s, p];
                        }
                    }
                    point = LivePoints - 1;
                }
                for (int axis = 0; axis < 2 * numGraphs; axis++)
                {
                    Sample sample = recent[axis];
                    double y = sample != null && sample.IsValid() ? sample.Value : double.MaxValue;
                    Graph.PeData.Xii[axis, point] = y == double.MaxValue ? double.MaxValue : x;
                    Graph.PeData.Yii[axis, point] = y;
                    if (y != double.MaxValue)
                    {
                        YLiveMins[axis] = Math.Min(YLiveMins[axis], y);
                        YLiveMaxes[axis] = Math.Max(YLiveMaxes[axis], y);
                    }
                }
                // The trace's oldest point (it scrolls) and the newest one bound X.
                XLiveMin = x;
                for (int axis = 0; axis < 2 * numGraphs; axis++)
                {
                    if (Graph.PeData.Xii[axis, 0] != double.MaxValue)
                        XLiveMin = Math.Min(XLiveMin, Graph.PeData.Xii[axis, 0]);
                }
                XLiveMax = Math.Max(x, XLiveMin);
                RealTimeCounter = point + 1;
            }
            ScaleLiveAxes();
        }

        /// <summary>Live scaling: each axis spans its live extremes plus 10% (or its manual range).</summary>
        private void ScaleLiveAxes()
        {
            for (int axis = 0; axis < 2 * numGraphs; axis++)
            {
                bool rightAxis = false;
                Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(axis, ref rightAxis);
                double min = ManualAxes[axis] ? yManualMins[axis] : YLiveMins[axis];
                double max = ManualAxes[axis] ? yManualMaxes[axis] : YLiveMaxes[axis];
                if (min == double.MaxValue || max == double.MinValue)
                    continue;
                double padding = ManualAxes[axis] ? 0 : (max - min) * 0.1;
                if (rightAxis)
                {
                    Graph.ManualMinRYSafe = min - padding;
                    Graph.ManualMaxRYSafe = max + padding;
                }
                else
                {
                    Graph.ManualMinYSafe = min - padding;
                    Graph.ManualMaxYSafe = max + padding;
                }
            }
            if (ManualXAxis)
            {
                Graph.ManualMinXSafe = xManualMin;
                Graph.ManualMaxXSafe = xManualMax;
            }
            else if (XLiveMin != double.MaxValue && XLiveMax != double.MinValue)
            {
                Graph.ManualMinXSafe = XLiveMin;
                Graph.ManualMaxXSafe = XLiveMax;
            }
            if (axesLocked)
                RescaleWithLockedAxes();
            Graph.Invalidate();
        }
        #endregion

        #region Templates
        /// <summary>
        /// Reads a template written by SaveGraphTemplate (checked against the template schema):
        /// the graph settings, the X and Y channels and the saved ranges (as the manual ranges),
        /// then plots (replay) or restarts the live traces.
        /// </summary>
        public void LoadGraphTemplate(string fileName)
        {
            var validationSettings = new System.Xml.XmlReaderSettings();
            var schemaStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.GraphTemplateSchema.xsd");
            validationSettings.Schemas.Add(null, System.Xml.XmlReader.Create(schemaStream));
            validationSettings.ValidationType = System.Xml.ValidationType.Schema;
            validationSettings.ValidationEventHandler += ValidationCallBack;

            GraphTemplate template;
            using (var reader = System.Xml.XmlReader.Create(fileName, validationSettings))
                template = (GraphTemplate)new System.Xml.Serialization.XmlSerializer(typeof(GraphTemplate)).Deserialize(reader);

            bool live = ChannelDisplayMode == GraphChannelMode.ModeLive;
            if (live)
                SetLiveChannelsActive(false);

            GraphSettingsType settings = template.GraphSettings;
            if (settings != null)
            {
                NumGraphs = settings.NumGraphs;
                Graph.Mode = (GraphMouseMode)settings.MouseMode;
                Smoothing = settings.Smoothing;
                AxesLocked = settings.LockAxes;
                itemLockAxes.Checked = AxesLocked;
                Graph.ShowCursor = settings.ShowCursor;
                DisplayNegative = settings.DisplayNegative;
                DisplayMaxValues = settings.DisplayMaxValues;
                DisplayMinValues = settings.DisplayMinValues;
                DisplayAvgValues = settings.DisplayAvgValues;
                DisplayConditions = settings.DisplayConditions;
                DisplayRunName = settings.DisplayRunName;
                DisplayTitle = settings.DisplayTitle;
                PreferredMinForAFR = settings.PreferedMinForAFR;
                PreferredMaxForAFR = settings.PreferedMaxForAFR;
                PreferredMinForLambda = settings.PreferedMinForLambda;
                PreferredMaxForLambda = settings.PreferedMaxForLambda;
                Graph.TopTitle = settings.TopTitle ?? "";
                Graph.BottomTitle = settings.BottomTitle ?? "";
                Graph.PeConfigure.AntiAliasGraphics = settings.AntiAliasGraphics;
                Graph.PeConfigure.AntiAliasText = settings.AntiAliasText;
                Graph.PeConfigure.RenderEngine = (Gigasoft.ProEssentials.Enums.RenderEngine)settings.RenderEngine;
            }

            AxisSetingsType[] axes = template.AxisSetings ?? new AxisSetingsType[0];
            for (int i = 0; i < 7; i++)
            {
                AxisSetingsType axis = i < axes.Length ? axes[i] : null;
                ChannelID id = axis?.ChannelID == null ? null : new ChannelID((SourceTypeID)axis.ChannelID.DeviceType, axis.ChannelID.Index,
                    axis.ChannelID.DeviceChannel, (ChannelTypeID)axis.ChannelID.ChannelType);
                if (i == 0)
                {
                    XChannelID = id;
                    if (axis != null)
                        SetManualXAxis(axis.MinValue, axis.MaxValue);
                }
                else
                {
                    YChannelIDs[i - 1] = id;
                    if (axis != null)
                    {
                        yManualMins[i - 1] = axis.MinValue;
                        yManualMaxes[i - 1] = axis.MaxValue;
                    }
                }
            }

            ShowChannels(live);
            GraphChannelChanged();
        }

        /// <summary>Live: activates the channels and restarts the traces; replay: plots the runs and scales the axes.</summary>
        private void ShowChannels(bool live)
        {
            if (live)
            {
                SetLiveChannelsActive(true);
                ResetLiveTrace();
                SetupGraphAxesAndSubsetsForLiveMode();
                AddAfrReferenceLine();
            }
            else
            {
                PutChannelsOnGraph();
                AutoScaleAxes();
            }
        }
        #endregion
    }
}
