/*
 * Binds a DevXGrid to channel data and fills its cells with statistics of a data channel, binned
 * over one or two axis channels. It works either sample by sample while live, or in one pass over
 * recorded runs. Each sample is split over the two nearest breakpoints per axis by GetWideWeights,
 * then folded by UpdateGrid2d or UpdateGrid1d into ten parallel Table2D accumulators guarded by
 * _gridDataSync: running average, weight, hits, highest, lowest, most recent and two per-run
 * averages. A throttled live refresh or PutDataOnGrid then copies whichever table the DataMode
 * picks into the cells. Breakpoints come from AxisTemplateManager, from posted table
 * configurations or from an even spread over a channel's recorded range, and every axis change
 * recreates the tables, so rebuilds are followed by ResetData or PutChannelsOnGrid. Channel picks,
 * load-control markers and XML templates checked against an embedded schema also run through here,
 * with live channels held on a ChannelManager lease.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Cells;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Diagnostics;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.LoadControl;
using DORLATIX.Localization;
using DORLATIX.Maps;
using DORLATIX.Suite;
using DORLATIX.Utils;
#endregion

namespace DORLATIX.Controls.Managers.Grids
{
    using DevX = DevExpress.XtraBars;

    /// <summary>
    /// This class takes a grid and updates it based upon available real time
    /// channel data
    /// </summary>
    public class GridManager : IDisposable
    {
	    /// <summary>
	    /// Set once Dispose(bool) has run, so a second Dispose call returns at once instead of
	    /// unhooking handlers and disposing the menus again.
	    /// </summary>
	    private bool disposed = false;

        /// <summary>
        /// Grid used for all grid operations
        /// </summary>
        public DevXGrid grid;

        /// <summary>
        /// Whether posted table configurations are applied to the grid
        /// </summary>
        public bool SynchWithC3;

        //Field for the current channel mode
        private ChannelMode channelMode;
        //Field for the current data mode
        private DataMode dataMode;

        /// <summary>
        /// Event that gets fired when the axis is right clicked
        /// </summary>
        public event EditGridAxisEventHandler NotifyEditGridAxes;

        /// <summary>
        /// This allows everyone to plot their own custom logic for displaying data
        /// </summary>
        public event CustomFilterChannelDataHandler CustomFilterChannelData;

        //Field for the channel id of the X Channel
        private ChannelID xChannelID;
        //Field for the channel id of the Y Channel
        private ChannelID yChannelID;
        //Field for the channel id of the Data Channel
        private ChannelID dataChannelID;

        //Table that contains the number of hits at each X/Y index
        private Table2D HitCount;
        //Table that contains the weight at each X/Y index
        private Table2D CellWeight;
        //Table that contains the Averaged value at each X/Y index
        private Table2D CellData;
        //Table that contains the Highest value at each X/Y index
        private Table2D CellHighest;
        //Table that contains the Lowest value at each X/Y index
        private Table2D CellLowest;
        //Table that contains the Most Recet value at each X/Y index
        private Table2D CellMostRecent;
        //Table that contains the Avg1 value at each X/Y index
        private Table2D CellAvg1;
        //Table that contains the Count1 value at each X/Y index
        private Table2D CellCount1;
        //Table that contains the Avg2 value at each X/Y index
        private Table2D CellAvg2;
        //Table that contains the Count2 value at each X/Y index
        private Table2D CellCount2;

        //The most recent sample
        private Sample RecentXSample;
        //The most recent sample
        private Sample RecentYSample;
        //The most recent sample
        private Sample RecentDataSample;
        //The most recent DFCO Sample
        private Sample RecentDFCOSample;

        /// <summary>
        /// Array for the lastest manual axis values
        /// </summary>
        public float[] ManualXAxis;
        /// <summary>
        /// Array for the lastest manual axis values
        /// </summary>
        public float[] ManualYAxis;

        #region SECTION: DFCO Filter
        //Field for the DFCO filter enable
        private bool mDFCO_FilterEnable = false;
        //Field for the DFCO Channel ID
            private ChannelID mDFCO_ChannelID;
        //Field for the DFCO Channel Maximum
        private double mDFCO_ChannelMax;
        //Field for the DFCO Channel Minimum 
        private double mDFCO_ChannelMin;
        #endregion SECTION: DFCO Filter

        /// <summary>
        /// Context menu engine for right clicks
        /// </summary>
        public DevX.PopupMenu PopupMenuChannels =
            new DevX.PopupMenu();

        /// <summary>
        /// Context menu engine for right clicks
        /// </summary>
        public DevX.PopupMenu RightClickMenu =
            new DevX.PopupMenu();

        //Field for the channels right click bar manager
        private DevX.BarManager BarManagerChannels =
            new DevX.BarManager();
        //Field for the grid right click bar manager
        private DevX.BarManager RightClickBarManager =
            new DevX.BarManager();

        //The last button clicked
        private GridButtonClicked ButtonClicked;

        //Lease ID
        private Guid LeaseID;

        //The update timer
        private System.Windows.Forms.Timer LiveUpdateTimer = new System.Windows.Forms.Timer();

        //The global variable to sync on for grid data
        private readonly object _gridDataSync = new Object();
        /// <summary>
        /// The threshold that determines whether a cell is displayed or not in
        /// average mode (default 1.0f)
        /// </summary>
        /// Exposed for testing purposes
        public float WeightThreshold = 1.0f;
        /// <summary>
        /// Closeness threshold (default 0.9f)
        /// </summary>
        public float ClosenessThreshold = 0.9f;
        /// <summary>
        /// Manager for right click context menu for the channel selection
        /// </summary>
        private DORLATIX.Suite.ChannelContextMenu contextMenuManager;
        /// <summary>
        /// Breakpoint count used in two places: the row and column count that ClearGrid restores,
        /// and the length of axes built by GetAutoAxisValues when a channel has no template. For
        /// example, 20 values spread evenly between a channel's smallest and largest recorded
        /// samples.
        /// </summary>
        private int AutoNumBreakPoints   = 20;
        /// <summary>
        /// Whether the grid auto scrolls or not
        /// </summary>
        public bool AllowAutoscroll { get; set; } = true;
        //Whether or not the cell trace is shown on the grid
        private bool showCellTrace = true;
        //Last time the grid was updated
        private DateTime lastGridUpdate = HighAccuracyTimer.Now;
        //Last time the cell trace was updated
        private DateTime lastCellTraceUpdate = HighAccuracyTimer.Now;

        //Keep track of the mouse button being held down
        private bool isGridMouseDown = false;

        //Field for if the free points should show
        private bool _ShowPoints = false;

        /// <summary>
        /// Whether the cell trace is shown on the grid
        /// </summary>
        public bool ShowCellTrace
        {
            get { return showCellTrace; }
            set
            {
                // In recorded mode the whole view is reprocessed so the trace change shows up immediately.
                showCellTrace = value;
                // Hiding takes effect at once; showing again only takes effect on the next
                // UpdateCellTrace call, which copies showCellTrace into ShowIndicator when both
                // coordinates are numbers.
                if (!value)
                {
                    this.grid.Appearance.CellTracing.ShowIndicator = false;
                }
                //Refresh the grid
                if (this.channelMode == ChannelMode.FileComplete)
                {
                    this.PutChannelsOnGrid(false);
                }
                // Runs in every mode, so a live grid also repaints straight away when the
                // indicator has just been switched off.
                this.grid.Refresh();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="myGrid">The grid to manage</param>
        public GridManager(DevXGrid myGrid)
        {
            // The lease is created before anything else. Every Activate and Deactivate in this
            // class passes this ID, and Dispose releases it, so the channels requested for live
            // view are tied to this manager's lifetime.
            this.LeaseID = ChannelManager.CreateLease(false);
            this.grid = myGrid;
            //HookIt!
            this.grid.CustomizeContextMenu += Grid_CustomizeContextMenu;
            this.grid.RegenerateContextMenu();
            // Cells are displayed with two decimals; the Table2D accumulators behind them keep
            // full float values, so the rounding affects only what is shown.
            this.grid.Precision = 2;
            this.grid.ValidateCellValues = false;
            // Runs before any axis or table exists, setting the grid to AutoNumBreakPoints rows
            // and columns. The tables stay null until the first CreateTables, which is why
            // ResetData and PutDataOnGrid test them for null.
            this.ClearGrid();
            //Hook into the axis mouse clicks
            this.grid.XLabelMouseDown += new MouseEventHandler(XChannelMouseDown);
            this.grid.YLabelMouseDown += new MouseEventHandler(YChannelMouseDown);
            this.grid.ZLabelMouseDown += new MouseEventHandler(DataChannelMouseDown);
            //Hook into the grid's default context menu event
            this.grid.DefaultContextMenuPopup += new EventHandler(Grid_DefaultContextMenuPopup);
            this.grid.MouseClick += new MouseEventHandler(grid_MouseClick);
            this.grid.RowSelected += grid_RowSelected;
            this.grid.ColumnSelected += grid_ColSelected;
            // These are subscriptions to static events, so the static publishers keep this
            // instance reachable and keep calling it until Dispose removes the handlers; an
            // undisposed manager goes on reacting to channel and file events.
            AxisTemplateManager.OnGridAxisTemplateChanged += this.OnAxisTemplateChanged;
            ChannelManager.ChannelSelectionChanged += OnChannelSelectionChanged;
            ChannelManager.ChannelListChanged += OnChannelListChanged;
            ChannelManager.FileAdded += ChannelManager_FileAdded;
            this.grid.Paint += grid_Paint;
            // Fields are set directly instead of through the ChannelMode and DataMode properties,
            // so no lease activation, source-index change or rebuild happens during construction.
            this.dataMode = DataMode.Averages;
            this.channelMode = ChannelMode.FileComplete;
            ChannelManager.ChannelChanged += this.ChannelManager_ChannelChanged;
            ChannelManager.SamplingChanged += this.ChannelManager_SamplingChanged;
            ChannelManager.AvailableAdded += ChannelManager_AvailableAdded;
            DORLATIX.Maps.TableConfigurationManager.TableConfigPosted +=
                this.TableConfigurationManager_TableConfigPosted;
            // Enabled gates ChannelChanged and SamplingChanged. The DefaultValue attribute on the
            // property only informs designers; this assignment is what actually turns the manager
            // on.
            this.Enabled = true;

			// The channel popup needs its BarManager before ChannelContextMenu fills it. The
			// channel picked there comes back through ContextMenuManager_ChannelSelected, which
			// uses ButtonClicked to know which axis it is for.
			PopupMenuChannels.Manager = this.BarManagerChannels;
			this.contextMenuManager = new ChannelContextMenu(this.PopupMenuChannels);
			this.contextMenuManager.ChannelSelected +=
				new ChannelSelectedHandler(ContextMenuManager_ChannelSelected);

            // Every load-control change is forwarded to SetLoadControlMarkers, which moves the
            // load-control trace and decides which axis shows its indicator.
            LoadManager.LoadControlChanged +=
                            new LoadControlChangedEvent(LoadManager_OnLoadControlChanged);

            //Set defaults for cell trace modes
            if (this.channelMode == ChannelMode.LiveView)
            {
                // Not reached during construction, since channelMode was set to FileComplete just
                // above; load-control tracing therefore starts off and is switched on later by
                // SetLoadControlMarkers or the DataMode setter once in LiveView.
                this.grid.LoadControlCellTracing = true;
            }
            else if (this.channelMode == ChannelMode.FileComplete)
            {
                this.grid.LoadControlCellTracing = false;
            }

            // Both axis indicators start hidden; SetLoadControlMarkers shows one only when that
            // axis carries the channel of the active load-control source.
            this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = false;
            this.grid.Appearance.LoadControlCellTracing.ShowYIndicator = false;

            // isGridMouseDown is tracked so that UpdateCellTrace does not auto-scroll the grid
            // while a mouse button is held down on it.
            this.grid.MouseDown += Grid_MouseDown;
            this.grid.MouseUp += Grid_MouseUp;
        }

        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            isGridMouseDown = false;
        }

        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            isGridMouseDown = true;
        }

        /// <summary>
        /// Strips every entry whose text contains "Paste", and every "-" separator, from the grid's
        /// own context menu. Entries are gathered first and removed in a second loop, so the menu
        /// collection is not changed while it is being enumerated.
        /// </summary>
        private void Grid_CustomizeContextMenu(object sender, CustomizeContextMenuEventArgs e)
        {
            //Get rid of the paste options
            var toRemove = new List<MenuItem>();
            foreach(MenuItem mi in e.Menu.MenuItems)
            {
                if(mi.Text.Contains("Paste") || mi.Text.Equals("-"))
                {
                    toRemove.Add(mi);
                }
            }

            foreach(MenuItem mi in toRemove)
            {
                e.Menu.MenuItems.Remove(mi);
            }
        }

        /// <summary>
        /// Handles a pick from the channel popup for the caption last clicked, as recorded in
        /// ButtonClicked. In LiveView the old channel is released on the lease before the new one
        /// is requested. The axis ID and caption are then replaced, axes and tables rebuilt and the
        /// cells refilled. Afterwards the load-control markers are reapplied, because which axis
        /// carries the load source may have changed.
        /// </summary>
        private void ContextMenuManager_ChannelSelected(object sender,
			ChannelSelectedEventArgs e)
		{
            LoadControlSource source;
            double setPoint1 = 0, setPoint2 = 0;
            
            try
			{
				ChannelID channel = e.SelectedID;
				// Stays "Unknown" when GetChannelName throws ArgumentException for an unregistered
				// ID; a null selection shows the localized "None" instead.
				string name = "Unknown";
				if(e.SelectedID != null)
				{
					try
					{
						name = ChannelManager.GetChannelName(channel);
					}
					catch(ArgumentException)
					{}
				}
				else
				{
					name = "None".Localize();
				}

				// Picking a new Y or X channel also clears the matching manual axis;
				// UpdateGridAxisValues below reloads it from AxisTemplateManager for the new ID.
				if(this.ButtonClicked == GridButtonClicked.YButtonClicked)
				{
					if(channelMode == ChannelMode.LiveView)
					{
						//remove existing channel
						if(this.YChannelID != null)
						{
							// Released before the ID is overwritten below, so the lease drops the
							// channel that was actually requested rather than the new one.
							ChannelManager.Deactivate(LeaseID, YChannelID);
						}						
	
						//set new channel
						if( channel != null )
						{
							ChannelManager.Activate(LeaseID, channel);
						}
					}
		
					// Assigning through the property also drops RecentYSample when the ID changes,
					// so a cached sample of the old channel is never paired with the new one in
					// UpdateCellTrace or UpdateLiveGrid.
					this.YChannelID = channel;
					this.grid.YCaption = name;
                    this.ManualYAxis = null;
				}
				else if(this.ButtonClicked == GridButtonClicked.XButtonClicked)
				{
					if(channelMode == ChannelMode.LiveView)
					{
						//remove existing channel
						if(this.XChannelID != null)
						{
							ChannelManager.Deactivate(LeaseID, XChannelID);
						}						
	
						//set new channel
						if(channel != null)
						{
							ChannelManager.Activate(LeaseID, channel);
						}
					}
				
					this.XChannelID = channel;
					this.grid.XCaption = name;
                    this.ManualXAxis = null;
				}
				else if(ButtonClicked == GridButtonClicked.DataButtonClicked)
				{
					// The data channel has no manual axis, so only its activation, its ID and the
					// Z caption change.
					if(channelMode == ChannelMode.LiveView)
					{
						//remove existing channel
						if(this.DataChannelID != null)
						{
							ChannelManager.Deactivate(LeaseID, DataChannelID);
						}						
	
						//set new channel
						if(channel != null)
						{
							ChannelManager.Activate(LeaseID, channel);
						}
					}

					this.DataChannelID = channel;
					this.grid.ZCaption = name;
				}

				//Clear out data and get new axes
				this.ClearGrid();
                // UpdateGridAxisValues recreates the tables for the new axes. In LiveView,
                // ResetData then lays down the Highest and Lowest sentinels. In FileComplete,
                // PutChannelsOnGrid replays every selected run into them.
                this.UpdateGridAxisValues();
				if (channelMode == ChannelMode.LiveView)
				{
					this.ResetData();
				}
				else if (channelMode == ChannelMode.FileComplete)
				{
					this.PutChannelsOnGrid(false);
				}
            }
            //Unregistered channel IDs will throw this exception
            catch(ArgumentException)
            { }

            //Get the current load control
            source = LoadControlSource.None;
            // Reached even when the block above threw ArgumentException, since that catch only
            // skips the rebuild; the markers are always refreshed for the axes now set.
            LoadManager.GetLoadControl(out source, out setPoint1, out setPoint2);

            //Send a set point change to get the new cell trace point set
            SetLoadControlMarkers(source, setPoint1, setPoint2);
        }

        /// <summary>
        /// Applies a posted table configuration only when SynchWithC3 is set. The work is queued to
        /// the UI thread. X and Y channels and breakpoints are taken from the config and stored as
        /// axis templates, then pushed to the grid. All ten tables are rebuilt under the lock
        /// before the markers and the cell data are refreshed.
        /// </summary>
        private void TableConfigurationManager_TableConfigPosted(object sender, 
            TableConfigurationChangedEventArgs e)
        {
            //only act if we want to sync up with CurveMapConfig
            if (SynchWithC3) Antifreeze.AutoBeginInvoke_Async(async () =>
            {
                //set the channel id's
                this.XChannelID = e.Config.X_Axis.ChannelID;
                // Assigning through the properties clears the cached X and Y samples if the IDs
                // change; no lease activation is done on this path.
                this.YChannelID = e.Config.Y_Axis.ChannelID;

                //set the axis templates
                if(this.XChannelID != null && e.Config.X_Axis != null && e.Config.X_Axis.Values != null)
                {
                    // Storing the breakpoints as the channel's template means later
                    // UpdateGridAxisValues and PutChannelsOnGrid calls read these same axes back
                    // rather than generating defaults.
                    AxisTemplateManager.SetGridAxis(this.XChannelID, e.Config.X_Axis.Values);
                }

                if(this.YChannelID != null && e.Config.Y_Axis != null && e.Config.Y_Axis.Values != null)
                {
                    AxisTemplateManager.SetGridAxis(this.YChannelID, e.Config.Y_Axis.Values);
                }

                //Set the grid axis
                this.grid.XValues = e.Config.X_Axis.Values;
                this.grid.YValues = e.Config.Y_Axis.Values;

                // Tables are swapped under _gridDataSync so a sample arriving on another thread
                // never writes into a half-replaced set. They get no sentinels here;
                // PutChannelsOnGrid at the end starts with ResetData.
                lock(_gridDataSync)
                {
                    //Rebuild the tables
                    this.CellData =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.HitCount =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellWeight =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellHighest =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellLowest =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellMostRecent =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellAvg1 =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellCount1 =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellAvg2 =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                    this.CellCount2 =
                        new Table2D(e.Config.X_Axis.Values, e.Config.Y_Axis.Values);
                }

                // The load-control query is awaited inside the queued lambda; a failure is only
                // logged, and the grid is still refilled below.
                try
                {
                    (var s, var sP1, var sP2) = await LoadManager.GetLoadControlAsync();
                    //Send a set point change to get the new cell trace point set
                    this.SetLoadControlMarkers(s, sP1, sP2);
                }
                catch(Exception eX)
                {
                    Logger.Log(eX, "Failed to get load control in GridManager!");
                }
                
                // Refills from recorded runs whatever the current mode, reading the axes back from
                // the templates stored above.
                this.PutChannelsOnGrid(false);
            });
        }

        /// <summary>
        /// Runs when channels become available. A new server-data ID moves any configured X, Y,
        /// data or DFCO channel with the same SourceChannel to its SourceIndex and requests it
        /// again on the lease. Any other ID is matched exactly and, in LiveView, requested again.
        /// </summary>
        private void ChannelManager_AvailableAdded(object sender, ChannelsEventArgs e)
        {
            //Update Channels?
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                // 255 is only a starting value; it is overwritten from each server-data ID before
                // it is used.
                byte index = 255;
                foreach (ChannelID id in e.IDs)
                {
                    // Server-data IDs are matched by channel number only, ignoring source index;
                    // IDs from every other source need an exact match in the else-if chain further
                    // down.
                    if (id.SourceType == SourceTypeID.SvrData)
                    {
                        index = id.SourceIndex;
                        // Example: X is on SourceChannel 7 at index 0 and an ID for channel 7 at
                        // index 2 arrives. In LiveView X is released, then its SourceIndex becomes
                        // 2 and it is requested again at the new index.
                        if (this.XChannelID != null &&
                            this.XChannelID.SourceType == SourceTypeID.SvrData &&
                            this.XChannelID.SourceChannel == id.SourceChannel)
                        {
                            //remove existing channel
                            if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Deactivate(this.LeaseID, this.XChannelID);

                            //Change the index
                            this.XChannelID.SourceIndex = index;

                            //add back
                            ChannelManager.Activate(this.LeaseID, this.XChannelID);
                        }

                        if (this.YChannelID != null &&
                            this.YChannelID.SourceType == SourceTypeID.SvrData &&
                            this.YChannelID.SourceChannel == id.SourceChannel)
                        {
                            //remove existing channel
                            if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Deactivate(this.LeaseID, this.YChannelID);
                            
                            //Change the index
                            this.YChannelID.SourceIndex = index;

                            //add back
                            ChannelManager.Activate(this.LeaseID, this.YChannelID);
                        }

                        if (this.DataChannelID != null &&
                            this.DataChannelID.SourceType == SourceTypeID.SvrData &&
                            this.DataChannelID.SourceChannel == id.SourceChannel)
                        {
                            //remove existing channel
                            if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Deactivate(this.LeaseID, this.DataChannelID);
                            
                            //Change the index
                            this.DataChannelID.SourceIndex = index;

                            //add back
                            ChannelManager.Activate(this.LeaseID, this.DataChannelID);
                        }

                        // The DFCO channel is rebound the same way, so the live filter keeps
                        // reading the same signal after the source index moves.
                        if (this.DFCO_ChannelID != null &&
                            this.DFCO_ChannelID.SourceType == SourceTypeID.SvrData &&
                            this.DFCO_ChannelID.SourceChannel == id.SourceChannel)
                        {
                            //remove existing channel
                            if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Deactivate(this.LeaseID, this.DFCO_ChannelID);
                            //Change the index
                            this.DFCO_ChannelID.SourceIndex = index;
                            //add back
                            ChannelManager.Activate(this.LeaseID, this.DFCO_ChannelID);
                        }
                }
                else if (this.XChannelID != null && id == this.XChannelID)
                    {
                        //add back
                        if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Activate(LeaseID, this.XChannelID);
                    }
                    else if (this.YChannelID != null && id == this.YChannelID)
                    {
                        //add back
                        if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Activate(LeaseID, this.YChannelID);
                    }
                    else if (this.DataChannelID != null && id == this.DataChannelID)
                    {
                        //add back
                        if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Activate(LeaseID, this.DataChannelID);
                    }
                    else if (this.DFCO_ChannelID != null && id == this.DFCO_ChannelID)
                    {
                        //add back
                        if (this.channelMode == ChannelMode.LiveView)
                                ChannelManager.Activate(LeaseID, this.mDFCO_ChannelID);
                    }
                }
            });
        }

        /// <summary>
        /// Receives every sample published by ChannelManager. It caches samples of the DFCO, X, Y
        /// and data channels and moves the cell trace when an axis sample arrives. In LiveView a
        /// new data sample is also folded into the tables through UpdateLiveGrid.
        /// </summary>
        private void ChannelManager_ChannelChanged(ChannelID chanID,
            Sample sample)
        {
            if(this.Enabled == true)
            {
                //Quit out of the deadlock triggers
                bool noDeadlock = Monitor.TryEnter(this._gridDataSync);
                // TryEnter without a timeout returns at once. If another thread holds
                // _gridDataSync, for a rebuild or a refresh, this sample is dropped rather than
                // waited for; the cached samples keep their previous values and the sample thread
                // never waits on the lock.
                if (noDeadlock)
                {
                    // UpdateGrid2d and UpdateGrid1d lock _gridDataSync again; Monitor locks are
                    // re-entrant, so the nested lock succeeds on the thread already holding it.
                    try
                    {
                        //Check for DFCO channel
                        if (chanID == mDFCO_ChannelID)
                        {
                            //Cache it
                            RecentDFCOSample = sample;
                        }

                        // An X sample moves the trace to (X, Y) once both are cached, or to (X, 0)
                        // while no Y sample is cached; the second form is how a grid without a Y
                        // channel gets its trace.
                        if (chanID == this.XChannelID)
                        {
                            //Cache it
                            this.RecentXSample = sample;

                            //Update the cell trace
                            if (this.YChannelID != null &&
                                this.RecentXSample != null &&
                                this.RecentYSample != null)
                            {
                                this.UpdateCellTrace((float)this.RecentXSample.Value,
                                (float)this.RecentYSample.Value);
                            }
                            else if (this.RecentXSample != null)
                            {
                                this.UpdateCellTrace((float)this.RecentXSample.Value, 0f);
                            }
                        }

                        // A Y sample moves the trace only when an X sample is cached too;
                        // otherwise it is just stored.
                        if (chanID == this.YChannelID)
                        {
                            //Cache it
                            this.RecentYSample = sample;

                            if (this.RecentXSample != null &&
                                this.RecentYSample != null)
                            {
                                this.UpdateCellTrace((float)this.RecentXSample.Value,
                                (float)this.RecentYSample.Value);
                            }
                        }

                        // Only a data sample adds to the tables, paired with the latest cached X
                        // and Y; axis samples on their own never add a point.
                        if (chanID == this.DataChannelID)
                        {
                            //Cache it
                            this.RecentDataSample = sample;

                            //Update the grid if we are in live mode
                            if (channelMode == ChannelMode.LiveView)
                            {
                                this.UpdateLiveGrid();
                            }
                        }
                    }
                    finally
                        {
                            //Release the lock
                            Monitor.Exit(this._gridDataSync);
                        }
                }
            }
        }

        /// <summary>
        /// Blocks the raising thread until the UI work is done. In LiveView, starting logging turns
        /// the trace border YellowGreen and empties all accumulated data, so the grid holds only
        /// what arrives while logging. Stopping only turns the border LightGray and keeps the data.
        /// </summary>
        private void ChannelManager_SamplingChanged(Object sender, EventArgs e)
        {
            if (this.Enabled == true)
            {
                Antifreeze.AutoInvoke_Blocking(() =>
                {
                    //Check the sampling state
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        if(ChannelManager.Logging)
                        {
                            this.grid.Appearance.CellTracing.BorderColor = Color.YellowGreen;
                            this.ResetData();
                        }
                        else
                        {
                            this.grid.Appearance.CellTracing.BorderColor = Color.LightGray;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Mode for what channels to display
        /// </summary>
        public ChannelMode ChannelMode
        {
            get
            {
                return this.channelMode;
            }

            set
            {
                // Order matters here. Live channels are released before
                // FixDynoChannelSourceIndexes rewrites SourceIndex, so Deactivate receives the IDs
                // exactly as they were activated. They are requested again only after the rewrite,
                // at the source index now listed as available.
                if (this.channelMode != value)
                {
                    //Release the live channels when leaving live view
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        this.SetLeaseChannelsActive(false);
                    }

                    //Set the mode
                    this.channelMode = value;

                    //Fix up the indexes
                    this.FixDynoChannelSourceIndexes();

                    //Activate the channels for live view
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        this.SetLeaseChannelsActive(true);
                    }

                    //Resetup cells/axes
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        // LiveView starts from empty tables that fill as samples arrive;
                        // FileComplete rebuilds the axes and replays the recorded runs at once.
                        this.UpdateGridAxisValues();                        
                        this.ResetData();
                    }
                    else if (this.channelMode == ChannelMode.FileComplete)
                    {
                        this.UpdateGridAxisValues();
                        this.PutChannelsOnGrid(false);
                    }
                }
            }
        }

        /// <summary>
        /// Mode for how to display each data cell
        /// </summary>
        public DataMode DataMode
        {
            get
            {
                return this.dataMode;
            }

            set
            {
                // In LiveView the existing tables are just redrawn in the new mode, since they
                // already hold every statistic. In FileComplete the runs are replayed and the
                // cell-trace duration is set to 0.
                if (this.dataMode != value)
                {
                    this.dataMode = value;

                    //Using re-usable code, recalculate data on a new setting
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        this.grid.LoadControlCellTracing = true;
                        this.PutDataOnGrid();
                    }
                    else if (this.channelMode == ChannelMode.FileComplete)
                    {
                        this.grid.LoadControlCellTracing = false;
                        this.grid.CellTraceDuration = 0;
                        this.PutChannelsOnGrid(false);
                    }
                }
            }
        }

        /// <summary>
        /// X Channel ID
        /// </summary>
        public ChannelID XChannelID
        {
            get
            {
                return this.xChannelID;
            }

            set
            {
                // Only a real change drops the cached sample; assigning the current ID again keeps
                // it.
                if (this.xChannelID != value)
                {
                    //Set it
                    this.xChannelID = value;

                    //clear this out due to the channel changing
                    this.RecentXSample = null;
                }
            }
        }

        /// <summary>
        /// Y Channel ID
        /// </summary>
        public ChannelID YChannelID
        {
            get
            {
                return this.yChannelID;
            }

            set
            {
                if (this.yChannelID != value)
                {
                    //Set it
                    this.yChannelID = value;

                    //clear this out due to the channel changing
                    this.RecentYSample = null;
                }
            }
        }

        /// <summary>
        /// Data Channel ID
        /// </summary>
        public ChannelID DataChannelID
        {
            get
            {
                return this.dataChannelID;
            }

            set
            {
                // Dropping RecentDataSample means UpdateLiveGrid adds nothing until the new data
                // channel delivers its first sample.
                if (this.dataChannelID != value)
                {
                    //Set it
                    this.dataChannelID = value;

                    //clear this out due to the channel changing
                    this.RecentDataSample = null;
                }
            }
        }

        #region DFCO Filter
        /// <summary>
        /// DFCO Filter Enable
        /// </summary>
        public bool DFCO_FilterEnable
        {
            get
            {
                return this.mDFCO_FilterEnable;
            }

            set
            {
                // In LiveView a toggle rebuilds the axes and empties the tables, since cells
                // already filled were gathered under the old rule. In FileComplete nothing is
                // redone, because UpdateLiveGrid, the only reader of the filter, handles live
                // samples only.
                if (this.mDFCO_FilterEnable != value)
                {
                    //Set it
                    this.mDFCO_FilterEnable = value;

                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        //Setting changed
                        this.UpdateGridAxisValues();
                        this.ResetData();
                    }
                }
            }
        }

        /// <summary>
        /// DFCO Filter Channel
        /// </summary>
        public ChannelID DFCO_ChannelID
        {
            get
            {
                return this.mDFCO_ChannelID;
            }

            set
            {
                // In LiveView the old DFCO channel is released and the new one requested before
                // the field changes, so Deactivate receives the ID that was activated.
                if (this.mDFCO_ChannelID != value)
                {
                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        if (this.mDFCO_ChannelID != null)
                        {
                            ChannelManager.Deactivate(this.LeaseID, this.mDFCO_ChannelID);
                        }
                        if (value != null)
                        {
                            ChannelManager.Activate(this.LeaseID, value);
                        }
                    }

                    //Set it
                    this.mDFCO_ChannelID = value;

                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        //Setting changed
                        this.UpdateGridAxisValues();
                        this.ResetData();
                    }
                }
            }
        }

        /// <summary>
        /// DFCO Filter Channel Maximum
        /// </summary>
        public double DFCO_ChannelMax
        {
            get
            {
                return this.mDFCO_ChannelMax;
            }

            set
            {
                // Max and Min bound the band the DFCO value has to stay inside for a live sample
                // to be kept; see UpdateLiveGrid. Changing either bound in LiveView discards the
                // accumulated data.
                if (this.mDFCO_ChannelMax != value)
                {
                    //Set it
                    this.mDFCO_ChannelMax = value;

                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        //Setting changed
                        this.UpdateGridAxisValues();
                        this.ResetData();
                    }
                }
            }
        }

        /// <summary>
        /// DFCO Filter Channel Minimum
        /// </summary>
        public double DFCO_ChannelMin
        {
            get
            {
                return this.mDFCO_ChannelMin;
            }

            set
            {
                // Same as DFCO_ChannelMax: the lower bound of the accepted band, and a change in
                // LiveView rebuilds and empties the tables.
                if (this.mDFCO_ChannelMin != value)
                {
                    //Set it
                    this.mDFCO_ChannelMin = value;

                    if (this.channelMode == ChannelMode.LiveView)
                    {
                        //Setting changed
                        this.UpdateGridAxisValues();
                        this.ResetData();
                    }
                }
            }
        }
        #endregion DFCO Filter

        /// <summary>
		/// Sets whether out of band points show for definition or not
		/// </summary>
        public bool ShowPoints
        {
            get { return this._ShowPoints; }
            // Also pushes the flag to the grid's ShowFreePoints. The live refresh paths read
            // ShowPoints to decide whether to add a dot per update, while PutChannelsOnGrid adds
            // its dots whatever the flag.
            set { this._ShowPoints = value; this.grid.ShowFreePoints = value; }
        }

        #region UTILITIES
        /// <summary>
        /// Requests or releases the X, Y, data and DFCO channels on this lease, skipping any null
        /// IDs. The ChannelMode setter calls it around a mode change.
        /// </summary>
        private void SetLeaseChannelsActive(bool active)
        {
            foreach (ChannelID id in new ChannelID[] { this.XChannelID, this.YChannelID, this.DataChannelID, this.mDFCO_ChannelID })
            {
                if (id != null)
                {
                    if (active)
                    {
                        ChannelManager.Activate(this.LeaseID, id);
                    }
                    else
                    {
                        ChannelManager.Deactivate(this.LeaseID, id);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all ten tables with new ones sized by the given breakpoints, under the lock so
        /// no sample lands in a mix of old and new tables. Whatever was accumulated is discarded;
        /// the Highest and Lowest sentinels are set only by ResetData.
        /// </summary>
        private void CreateTables(float[] xAxis, float[] yAxis)
        {
            lock (_gridDataSync)
            {
                this.CellData = new Table2D(xAxis, yAxis);
                this.HitCount = new Table2D(xAxis, yAxis);
                this.CellWeight = new Table2D(xAxis, yAxis);
                this.CellHighest = new Table2D(xAxis, yAxis);
                this.CellLowest = new Table2D(xAxis, yAxis);
                this.CellMostRecent = new Table2D(xAxis, yAxis);
                this.CellAvg1 = new Table2D(xAxis, yAxis);
                this.CellCount1 = new Table2D(xAxis, yAxis);
                this.CellAvg2 = new Table2D(xAxis, yAxis);
                this.CellCount2 = new Table2D(xAxis, yAxis);
            }
        }

        /// <summary>
        /// Empties the accumulators and the grid. Highest starts at float.MinValue and Lowest at
        /// float.MaxValue so the first sample always replaces them; the display code treats cells
        /// still holding these values as empty. The tables may not exist yet, hence the
        /// null-conditional calls.
        /// </summary>
        private void ResetData()
        {
            lock(this._gridDataSync)
            {
                this.HitCount?.Clear(0.0f);
                this.CellWeight?.Clear(0.0f);
                this.CellData?.Clear(0.0f);
                this.CellHighest?.Clear(float.MinValue);
                this.CellLowest?.Clear(float.MaxValue);
                this.CellMostRecent?.Clear(0.0f);
                this.CellAvg1?.Clear(0.0f);
                this.CellAvg2?.Clear(0.0f);
                this.CellCount1?.Clear(0.0f);
                this.CellCount2?.Clear(0.0f);
            }

			// The grid is cleared outside the data lock; painting resumes in finally even if
			// clearing throws, so the grid is not left frozen.
			this.grid.SuspendPainting();
			try
			{
				this.grid.FreePoints.Clear();
				this.grid.ClearValues();
			}
			finally
			{
				this.grid.ResumePainting(true);
			}
        }

        /// <summary>
        /// Computes which index to start writing to and the weights to give each
        /// </summary>
        /// <param name="axis">The axis</param>
        /// <param name="value">The value for the axis to look for</param>
        /// <param name="idx">The starting index</param>
        /// <returns></returns>
        private float[] GetWideWeights(float[] axis, float value, out int idx)
        {
            // result[0] is the weight for breakpoint idx and result[1] for idx + 1; inside the
            // axis range they add up to 1. idx stays -1 only when no interval matches, for example
            // for NaN, since every comparison with NaN is false; callers skip such samples.
            float[] result = new float[2];
            idx = -1;

            if(axis.Length > 1)
            {
                // Direction is decided from the first and last breakpoints only, and each branch
                // then scans the intervals in its own direction.
                if(axis[0] < axis[axis.Length - 1])
                {
                    //Ascending
                    if(value < axis[0])
                    {
                        //Start with index 0
                        idx = 0;
                        result[0] = 1f;
                    }
                    else if(value > axis[axis.Length - 1])
                    {
                        //Start with index array length 
                        idx = axis.Length - 1;
                        result[1] = 1f;
                    }
                    else
                    {
                        for(int i=0; i < (axis.Length - 1); i++)
                        {
                            //Is it in between?
                            if(value >= axis[i] && value <= axis[i+1])
                            {
                                idx = i;
                                //Exactly?
                                if(value == axis[i])
                                {
                                    result[0] = 1f;
                                    break;
                                }

                                //Nope
                                float diff = axis[i+1] - axis[i];
                                // Example on 0, 10, 20 with value 12: i = 1, diff = 10, w1 = (10 -
                                // 2) / 10 = 0.8, so breakpoint 10 gets 0.8 and breakpoint 20 gets
                                // 0.2.
                                float w1 = (diff - (value - axis[i])) / diff;
                                result[0] = w1;
                                result[1] = 1f - w1;
                                break;
                            }
                        }
                    }
                }
                else
            {
                    //Descending
                    if(value > axis[0])
                    {
                        //Start with index 0
                        idx = 0;
                        result[0] = 1f;
                    }
                    else if(value < axis[axis.Length - 1])
                    {
                        //Start with index array length 
                        idx = axis.Length - 1;
                        result[1] = 0f;
                    }
                    else
                    {
                        for(int i=0; i < (axis.Length - 1); i++)
                        {
                            //Is it in between?
                            if(value <= axis[i] && value >= axis[i+1])
                            {
                                idx = i;
                                //Exactly?
                                if(value == axis[i])
                                {
                                    result[0] = 1f;
                                    break;
                                }

                                //Nope
                                float diff = axis[i+1] - axis[i];
                                // diff is negative here, and the same formula still gives the
                                // share of breakpoint i. Example on 100, 80 with value 85: diff =
                                // -20, w1 = (-20 - (-15)) / -20 = 0.25, so 100 gets 0.25 and 80
                                // gets 0.75.
                                float w1 = (diff - (value - axis[i])) / diff;
                                result[0] = w1;
                                result[1] = 1f - w1;
                                break;
                            }
                        }
                    }
                }
            }
            else
        {
                // An axis with fewer than two breakpoints maps every value to index 0 with full
                // weight; the single-row Y axis used when no Y channel is set relies on this.
                idx = 0;
                result[0] = 1f;
            }

            return result;
        }

        /// <summary>
        /// Updates the cell data for the grid
        /// </summary>
        /// <param name="xValue"></param>
        /// <param name="yValue"></param>
        /// <param name="xAxisValues"></param>
        /// <param name="yAxisValues"></param>
        /// <param name="dataValue"></param>
        private void UpdateGrid2d(float xValue, float yValue,
            float[] xAxisValues, float[] yAxisValues, float dataValue,
            int fileIdx=-1)
        {
            // Folds one data value at (xValue, yValue) into the tables. The four breakpoints
            // around the point each get a share derived from the axis weights, and the hit count
            // goes to the single nearest corner. In LiveView, a UI refresh of those four cells is
            // queued when enough time has passed. fileIdx is the run's position in
            // PutChannelsOnGrid's list and picks the per-run tables.
            int xIdx;
            float[] xW = GetWideWeights(xAxisValues, xValue, out xIdx);
            // A sample that matches no interval on either axis leaves every table untouched.
            if(xIdx > -1)
            {
                int yIdx;
                float[] yW = GetWideWeights(yAxisValues, yValue, out yIdx);
                if(yIdx > -1)
                {
                    TimeSpan diff;

                    // Every table read and write happens under _gridDataSync, the same lock
                    // CreateTables and ResetData take, so a rebuild cannot swap the tables in the
                    // middle of a sample.
                    lock(this._gridDataSync)
                    {
                        //Add to hit counts
                        if(xW[0] >= xW[1])
                        {
                            // The hit goes to the corner with the larger weight on each axis, with
                            // ties favouring the lower index; a +1 corner is counted only when it
                            // lies inside the table.
                            if(yW[0] >= yW[1])
                            {
                                HitCount[xIdx, yIdx]++;
                            }
                            else if((yIdx + 1) < HitCount.GetLength(1))
                            {
                                HitCount[xIdx, yIdx + 1]++;
                            }
                        }
                        else
                        {
                            if(yW[0] >= yW[1])
                            {
                                if((xIdx + 1) < HitCount.GetLength(0))
                                {
                                    HitCount[xIdx + 1, yIdx]++;
                                }
                            }
                            else if((xIdx + 1) < HitCount.GetLength(0) &&
                                (yIdx + 1) < HitCount.GetLength(1))
                            {
                                HitCount[xIdx + 1, yIdx + 1]++;
                            }
                        }

                        //Get square "distance" to each pt...
                        float[,] sqrD = new float[2,2];
                        #region Compute diffuse weighting...
                        // Each corner's share is sqrt(xW^2 + yW^2) / 1.41, scaled so two full
                        // weights give about 1. Example with xW = {0.8, 0.2} and yW = {1, 0}:
                        // corner (0,0) gets about 0.91, (1,0) about 0.72, (0,1) about 0.57 and
                        // (1,1) about 0.14. The shares are not normalised, so one sample can add
                        // more than 1 of total weight.
                        for(int x=0; x < 2; x++)
                        {
                            for(int y=0; y < 2; y++)
                            {
                                //Check bounds
                                if(xIdx + x <= CellData.XAxis.Length &&
                                    yIdx + y <= CellData.YAxis.Length)
                                {
                                    float maxDist = 1.41f;
                                    sqrD[x,y] =
                                        (float)Math.Sqrt(
                                        Math.Pow((double)xW[x], 2.0) +
                                        Math.Pow((double)yW[y], 2.0))
                                        / maxDist;

                                    //Check bounds again; a corner of no weight is skipped (0/0 would leave NaN in an empty cell)
                                    if(xIdx + x < CellData.GetLength(0) &&
                                        yIdx + y < CellData.GetLength(1) && sqrD[x, y] > 0)
                                    {
                                        //top, right, most recent (can safely populate since only one recent point)
                                        float oldWeightedAvg = this.CellData[xIdx + x, yIdx + y] * this.CellWeight[xIdx + x, yIdx + y];
                                        // New average = (old average × old weight + value × share)
                                        // / (old weight + share). Example: average 10 at weight 1
                                        // with value 20 and share 0.5 gives (10 + 10) / 1.5 ≈
                                        // 13.33, and the weight becomes 1.5.
                                        float totalWeight = this.CellWeight[xIdx + x, yIdx + y] + sqrD[x, y];
                                        // The running mean is kept at full precision, because it
                                        // is fed back in next time.
                                        this.CellData[xIdx + x, yIdx + y] = (oldWeightedAvg + (dataValue * sqrD[x, y])) / (totalWeight);
                                        this.CellWeight[xIdx + x, yIdx + y] += sqrD[x, y];
                                        // Highest, lowest and most recent change for every corner
                                        // with a share, however small, so they react to points
                                        // that barely move the weighted average.
                                        if(this.CellHighest[xIdx + x, yIdx + y] < dataValue)
                                        {
                                            this.CellHighest[xIdx + x, yIdx + y] = dataValue;
                                        }
                                        if(this.CellLowest[xIdx + x, yIdx + y] > dataValue)
                                        {
                                            this.CellLowest[xIdx + x, yIdx + y] = dataValue;
                                        }
                                        this.CellMostRecent[xIdx + x, yIdx + y] = dataValue;

                                        //extra channel update
                                        if (this.channelMode == ChannelMode.FileComplete && fileIdx > -1)
                                        {
                                            // Run 0 in the list feeds Avg1/Count1 and run 1 feeds
                                            // Avg2/Count2 with the same weighted formula, where
                                            // the count holds summed shares rather than hits;
                                            // later runs reach only the shared tables.
                                            // DataMode.Diff shows Avg1 - Avg2.
                                            if (fileIdx == 0)
                                            {
                                                //top, right, most recent (can safely populate since only one recent point)
                                                oldWeightedAvg = this.CellAvg1[xIdx + x, yIdx + y] * this.CellCount1[xIdx + x, yIdx + y];
                                                totalWeight = this.CellCount1[xIdx + x, yIdx + y] + sqrD[x, y];
                                                this.CellAvg1[xIdx + x, yIdx + y] = (oldWeightedAvg + (dataValue * sqrD[x, y])) / (totalWeight);
                                                this.CellCount1[xIdx + x, yIdx + y] += sqrD[x, y];
                                            }
                                            else if (fileIdx == 1)
                                            {
                                                //top, right, most recent (can safely populate since only one recent point)
                                                oldWeightedAvg = this.CellAvg2[xIdx + x, yIdx + y] * this.CellCount2[xIdx + x, yIdx + y];
                                                totalWeight = this.CellCount2[xIdx + x, yIdx + y] + sqrD[x, y];
                                                this.CellAvg2[xIdx + x, yIdx + y] = (oldWeightedAvg + (dataValue * sqrD[x, y])) / (totalWeight);
                                                this.CellCount2[xIdx + x, yIdx + y] += sqrD[x, y];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion Compute diffuse weighting...
                    }

                    // Samples keep accumulating on every call, but a refresh is queued only when
                    // more than 50 ms have passed since lastGridUpdate. That field is set at
                    // construction and again inside each queued refresh when it runs.
                    diff = HighAccuracyTimer.Now - this.lastGridUpdate;
                    if (channelMode == ChannelMode.LiveView)
                    {
                        if(this.lastGridUpdate != default(DateTime) &&
                            diff.TotalMilliseconds > 50)
                        {
                            //Update cells, only where appropriate
                            Antifreeze.AutoBeginInvoke_Async(() =>
                            {
                                // The queued refresh captures xIdx and yIdx of this sample and
                                // rewrites only those four cells, reading the tables under the
                                // lock at the moment it runs on the UI thread.
                                try
                                {
                                    //Freeze refresh
                                    this.lastGridUpdate = HighAccuracyTimer.Now;
                                    this.grid.SuspendPainting();
                                    this.grid.BeginChangingCellValues();

                                    lock (this._gridDataSync)
                                    {
                                        for (int ix = 0; ix < 2; ix++)
                                        {
                                            for (int iy = 0; iy < 2; iy++)
                                            {
                                                //Check bounds on grid
                                                if ((xIdx + ix) < this.CellWeight.XAxis.Count &&
                                                    (yIdx + iy) < this.CellWeight.YAxis.Count)
                                                {
													//update each cell based upon mode/weights
                                                    switch (dataMode)
                                                    {
                                                        // Averages and Recent wait until a cell's total
                                                        // weight reaches WeightThreshold, 1.0 by default, so
                                                        // a cell touched only by faint corner shares stays
                                                        // blank while live.
                                                        case DataMode.Averages:
                                                            //For averages, only update those that have alot of weight
                                                            if (this.CellWeight[xIdx + ix, yIdx + iy] >= this.WeightThreshold)
                                                            {
                                                                this.grid.SetCellValue(
                                                                    xIdx + ix,
                                                                    yIdx + iy,
                                                                    this.CellData[xIdx + ix, yIdx + iy], true);
                                                            }
                                                            break;

                                                        // Weights shows the raw summed shares with no
                                                        // threshold, so a touched corner with a tiny share
                                                        // shows its small weight at once.
                                                        case DataMode.Weights:
                                                            this.grid.SetCellValue(
                                                                xIdx + ix,
                                                                yIdx + iy,
                                                                this.CellWeight[xIdx + ix, yIdx + iy], true);
                                                            break;

                                                        case DataMode.HitCounts:
                                                            if (this.HitCount[xIdx + ix, yIdx + iy] > 0)
                                                            {
                                                                this.grid.SetCellValue(
                                                                    xIdx + ix,
                                                                    yIdx + iy,
                                                                    this.HitCount[xIdx + ix, yIdx + iy], true);
                                                            }
                                                            break;

                                                        case DataMode.Highest:
                                                            if (this.CellHighest[xIdx + ix, yIdx + iy] > float.MinValue &&
                                                                this.CellWeight[xIdx + ix, yIdx + iy] >= WeightThreshold)
                                                            {
                                                                this.grid.SetCellValue(
                                                                    xIdx + ix,
                                                                    yIdx + iy,
                                                                    this.CellHighest[xIdx + ix, yIdx + iy], true);
                                                            }
                                                            break;

                                                        case DataMode.Lowest:
                                                            if (this.CellLowest[xIdx + ix, yIdx + iy] < float.MaxValue &&
                                                                this.CellWeight[xIdx + ix, yIdx + iy] >= WeightThreshold)
                                                            {
                                                                this.grid.SetCellValue(
                                                                    xIdx + ix,
                                                                    yIdx + iy,
                                                                    this.CellLowest[xIdx + ix, yIdx + iy], true);
                                                            }
                                                            break;

                                                        case DataMode.Recent:
                                                            if (this.CellWeight[xIdx + ix, yIdx + iy] >= WeightThreshold)
                                                            {
                                                                this.grid.SetCellValue(
                                                                    xIdx + ix,
                                                                    yIdx + iy,
                                                                    this.CellMostRecent[xIdx + ix, yIdx + iy], true);
                                                            }
                                                            break;

                                                        // NaN is also what PutDataOnGrid writes for cells
                                                        // with nothing to show.
                                                        case DataMode.None:
                                                            this.grid.SetCellValue(
                                                                xIdx + ix,
                                                                yIdx + iy,
                                                                float.NaN, true);
                                                            break;

                                                        case DataMode.Diff:
                                                            float diffV = CellAvg1[xIdx + ix, yIdx + iy] - CellAvg2[xIdx + ix, yIdx + iy];
                                                            this.grid.SetCellValue(
                                                                xIdx + ix,
                                                                yIdx + iy,
                                                                diffV, true);
                                                            break;
														
                                                        default:
                                                            break;
                                                    }

                                                    // With ShowPoints on, a green dot is added at the
                                                    // raw sample position for each cell refreshed here.
                                                    if (this.ShowPoints)
                                                    {
                                                        //Throw in a granular dot
                                                        grid.FreePoints.Add(
                                                            new GridPoint()
                                                            {
                                                                X = xValue,
                                                                Y = yValue,
                                                                Z = 0.5d,
                                                                PointColor = Color.Green
                                                            });
                                                    }
                                                }
                                            }
                                        }                                    
                                    }
                                }
                                finally
								{
									// Painting resumes and the cell-change batch is closed in
									// finally, so an exception inside the refresh does not leave
									// the grid frozen.
									this.grid.ResumePainting(true);
                                    this.grid.EndChangingCellValues(null);
								}
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the one dimensional grids
        /// </summary>
        /// <param name="xValue"></param>
        /// <param name="xAxisValues"></param>
        /// <param name="dataValue"></param>
        private void UpdateGrid1d(float xValue,
            float[] xAxisValues, float dataValue, int fileIdx = -1)
        {
            // One-axis form of UpdateGrid2d for grids without a Y channel. Everything is written
            // to row 0 and each breakpoint's share is its linear weight. The hit goes to the
            // nearer breakpoint, or to xIdx itself when xIdx + 1 lies past the table.
            int xIdx;
            float[] xW = GetWideWeights(xAxisValues, xValue, out xIdx);
            if (xIdx > -1)
            {
                TimeSpan diff;

                lock(this._gridDataSync)
                    {
                        //Add to hit counts
                        if (xW[0] >= xW[1] || (xIdx + 1) >= HitCount.GetLength(0))
                        {
                            HitCount[xIdx, 0]++;
                        }
                        else
                        {
                            HitCount[xIdx + 1, 0]++;
                        }

                        //top, right, most recent (can safely populate since only one recent point)
                        for(int x=0; x < 2; x++)
                        {
                            // Unlike 2D, the 1D path uses the linear weight directly (no distance
                            // scaling). As in 2D, points with zero weight are skipped. This avoids
                            // 0/0 on cells that are still empty.
                            if(xW[x] > 0f && xIdx + x < CellData.XAxis.Length)
                            {
                                // Example on 0, 10, 20 with value 12 and data 50: breakpoint 10
                                // gets weight 0.8 and 20 gets 0.2, and an empty cell at 10 becomes
                                // (0 + 50 × 0.8) / 0.8 = 50.
                                float oldWeightedAvg = this.CellData[xIdx + x, 0] * this.CellWeight[xIdx + x, 0];
                                float totalWeight =
                                    this.CellWeight[xIdx + x, 0] + xW[x];
                                this.CellData[xIdx + x, 0] = (oldWeightedAvg + (dataValue * xW[x])) / (totalWeight);
                                this.CellWeight[xIdx + x, 0] += xW[x];
                                if(this.CellHighest[xIdx + x, 0] < dataValue)
                                {
                                    this.CellHighest[xIdx + x, 0] = dataValue;
                                }
                                if(this.CellLowest[xIdx + x, 0] > dataValue)
                                {
                                    this.CellLowest[xIdx + x, 0] = dataValue;
                                }
                                this.CellMostRecent[xIdx + x , 0] = dataValue;

                                //Extended Channel Updates
                                if (this.channelMode == ChannelMode.FileComplete && fileIdx > -1)
                                {
                                    if (fileIdx == 0)
                                    {
                                        oldWeightedAvg = this.CellAvg1[xIdx + x, 0] * this.CellCount1[xIdx + x, 0];
                                        totalWeight = this.CellCount1[xIdx + x, 0] + xW[x];
                                        this.CellAvg1[xIdx + x, 0] = (oldWeightedAvg + (dataValue * xW[x])) / (totalWeight);
                                        this.CellCount1[xIdx + x, 0] += xW[x];
                                    }
                                    else if (fileIdx == 1)
                                    {
                                        oldWeightedAvg = this.CellAvg2[xIdx + x, 0] * this.CellCount2[xIdx + x, 0];
                                        totalWeight = this.CellCount2[xIdx + x, 0] + xW[x];
                                        this.CellAvg2[xIdx + x, 0] = (oldWeightedAvg + (dataValue * xW[x])) / (totalWeight);
                                        this.CellCount2[xIdx + x, 0] += xW[x];
                                    }
                                }
                            }
                        }                        
                    }

                    // Same 50 ms throttle as the 2D path; the queued refresh rewrites breakpoints
                    // xIdx and xIdx + 1 on row 0.
                    diff = HighAccuracyTimer.Now - this.lastGridUpdate;
                    if (channelMode == ChannelMode.LiveView)
                    {
                        if(this.lastGridUpdate != default(DateTime) &&
                            diff.TotalMilliseconds > 50)
                        {
                            //Update cells, only where appropriate
                            Antifreeze.AutoBeginInvoke_Async(() =>
                            {
                                try
                                {
                                    //Freeze refresh
                                    this.lastGridUpdate = HighAccuracyTimer.Now;
                                    this.grid.SuspendPainting();
                                    this.grid.BeginChangingCellValues();

                                    lock (this._gridDataSync)
                                    {
                                        for (int ix = 0; ix < 2; ix++)
                                        {
											//update each cell based upon mode/weights
                                            switch (dataMode)
                                            {
                                                // Averages and Recent use WeightThreshold here too,
                                                // so a breakpoint shows only once it has gathered a
                                                // full unit of weight.
                                                case DataMode.Averages:
                                                    //For averages, only update those that have alot of weight
                                                    if (this.CellWeight[xIdx + ix, 0] >= WeightThreshold)
                                                    {
                                                        this.grid.SetCellValue(
                                                            xIdx + ix, 0,
                                                            this.CellData[xIdx + ix, 0], true);
                                                    }
                                                    break;

                                                case DataMode.Weights:
                                                    this.grid.SetCellValue(
                                                        xIdx + ix, 0,
                                                        this.CellWeight[xIdx + ix, 0], true);
                                                    break;

                                                case DataMode.HitCounts:
                                                    if (this.HitCount[xIdx + ix, 0] > 0)
                                                    {
                                                        this.grid.SetCellValue(
                                                            xIdx + ix, 0,
                                                            this.HitCount[xIdx + ix, 0], true);
                                                    }
                                                    break;

                                                // Highest and Lowest on this path are shown as soon
                                                // as the sentinel has been replaced, with no weight
                                                // threshold.
                                                case DataMode.Highest:
                                                    if (this.CellHighest[xIdx + ix, 0] > float.MinValue)
                                                    {
                                                        this.grid.SetCellValue(
                                                            xIdx + ix, 0,
                                                            this.CellHighest[xIdx + ix, 0], true);
                                                    }
                                                    break;

                                                case DataMode.Lowest:
                                                    if (this.CellLowest[xIdx + ix, 0] < float.MaxValue)
                                                    {
                                                        this.grid.SetCellValue(
                                                                xIdx + ix, 0,
                                                                this.CellLowest[xIdx + ix, 0], true);
                                                    }
                                                    break;

                                                case DataMode.Recent:
                                                    if (this.CellWeight[xIdx + ix, 0] >= WeightThreshold)
                                                    {
                                                        this.grid.SetCellValue(
                                                            xIdx + ix, 0,
                                                            this.CellMostRecent[xIdx + ix, 0], true);
                                                    }
                                                    break;

                                                case DataMode.None:
                                                    this.grid.SetCellValue(
                                                            xIdx + ix, 0,
                                                            float.NaN, true);
                                                    break;

                                                case DataMode.Diff:
													float newVal = CellAvg1[xIdx + ix, 0] - CellAvg2[xIdx + ix, 0];
                                                    this.grid.SetCellValue(
                                                        xIdx + ix, 0,
                                                        newVal, true);
                                                    break;
                                                    
                                                default:
                                                    break;
                                            }

                                            if (this.ShowPoints)
                                            {
                                                //Throw in a granular dot
                                                grid.FreePoints.Add(
                                                    new GridPoint()
                                                    {
                                                        X = xValue,
                                                        Y = 0d,
                                                        Z = 0.5d,
                                                        PointColor = Color.Green
                                                    });
                                            }
                                        }
                                    }
                                }
                                finally
								{
									this.grid.ResumePainting(true);
                                    this.grid.EndChangingCellValues(null);
								}
                            });
                        }
                    }
                }
        }

        /// <summary>
        /// Rejects NaN, both infinities and exactly double.MaxValue; everything else passes,
        /// including zero and negative values.
        /// </summary>
        private bool IsValid(double value)
        {
            bool isValid = false;

            if(value != double.MaxValue && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                isValid = true;
            }

            return isValid;
        }

        //Updates the live mode grid
        private void UpdateLiveGrid()
        {
            //Check the DFCO filter
            bool dfcoValid = false;
            // The flag named dfcoValid is set when the filter is on and the latest DFCO sample is
            // NaN, infinite, double.MaxValue, above DFCO_ChannelMax or below DFCO_ChannelMin; a
            // set flag skips the whole update below. With the filter on but no DFCO sample cached
            // yet, samples are kept. Example: band 0 to 5, a reading of 7 drops the sample and 3
            // keeps it.
            if (this.mDFCO_FilterEnable)
            {
                if (this.mDFCO_ChannelID != null && this.RecentDFCOSample != null)
                {
                    if (double.IsNaN(this.RecentDFCOSample.Value) ||
                        double.IsInfinity(this.RecentDFCOSample.Value) ||
                        this.RecentDFCOSample.Value == double.MaxValue ||
                        this.RecentDFCOSample.Value > this.mDFCO_ChannelMax ||
                        this.RecentDFCOSample.Value < this.mDFCO_ChannelMin)
                    {
                        dfcoValid = true;
                    }
                }
            }

            //Cell data
            if (!dfcoValid)
            {
                //Make sure we have a basic Channel and all the data is not null
                if (this.XChannelID != null &&
                    this.YChannelID != null && this.DataChannelID != null)
                {

                    // All three cached samples must be present and pass IsValid; a single bad
                    // value skips this data sample.
                    if (this.RecentXSample != null &&
                        this.RecentYSample != null && this.RecentDataSample != null &&
                        this.IsValid(this.RecentDataSample.Value) &&
                        this.IsValid(this.RecentXSample.Value) &&
                        this.IsValid(this.RecentYSample.Value))
                    {
                        // Breakpoints are read from the grid, which the rebuild paths set from the
                        // same arrays the tables were built from.
                        float[] xAxis = this.grid.XValues;
                        float[] yAxis = this.grid.YValues;

                        this.UpdateGrid2d((float)this.RecentXSample.Value,
                            (float)this.RecentYSample.Value, xAxis, yAxis,
                            (float)this.RecentDataSample.Value);
                    }
                }
                else if (this.XChannelID != null &&
                    this.DataChannelID != null)
                {
                    if (this.RecentXSample != null &&
                        this.RecentDataSample != null &&
                        this.IsValid(this.RecentDataSample.Value) &&
                        this.IsValid(this.RecentXSample.Value))
                    {
                        // With no Y channel the one-axis path is used, matching the single-row Y
                        // axis UpdateGridAxisValues sets up.
                        this.UpdateGrid1d((float)this.RecentXSample.Value,
                            this.grid.XValues, (float)this.RecentDataSample.Value);
                    }
                }
            }
        }


        //Draws a giant X if no run selected
        private void grid_Paint(object sender, PaintEventArgs e)
        {
            // Picks the first selected run, falling back to the first loaded one; 255 means there
            // is none. In FileComplete with no run, the grid is dimmed with a grey overlay at
            // alpha 75 and a box in the middle shows a prompt.
            byte fileIdx = ChannelManager.GetFirstSelectedFileIndex();
            if (fileIdx == 255)
            {
                //Get the used indexes
                List<byte> indexes = ChannelManager.GetUsedFileIndexes();

                if (indexes.Count > 0)
                {
                    fileIdx = indexes[0];
                }
            }

            if (this.channelMode == ChannelMode.FileComplete && fileIdx == 255)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(75, Color.Gray)))
                {
                    e.Graphics.FillRectangle(b, 0, 0, grid.Width, grid.Height);
                }

                using (Brush wb = new SolidBrush(grid.BackColor))
                {
                    // The box spans 200 px either side of the centre horizontally and 50 px
                    // vertically, in the grid's back colour; the text is centred from its measured
                    // size.
                    e.Graphics.FillRectangle(wb, grid.Width / 2 - 200, grid.Height / 2 - 50, 400, 100);
                    string text = "Please select a run to view.";
                    using (Font font = new Font("Tahoma", 14f, FontStyle.Bold))
                    {
                        SizeF size = e.Graphics.MeasureString(text, font);
                        using (Brush tb = new SolidBrush(this.grid.ForeColor))
                        {
                            using (Pen p = new Pen(this.grid.ForeColor))
                            {
                                e.Graphics.DrawRectangle(
                                p,
                                grid.Width / 2 - 200, grid.Height / 2 - 50, 400, 100);
                            }

                            e.Graphics.DrawString(text, font, tb, grid.Width / 2 - size.Width / 2f, grid.Height / 2 - size.Height / 2f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When false, ChannelChanged and SamplingChanged ignore incoming events; nothing else in
        /// this class reads it.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled { get; set; }

        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Unhooks the grid and static events subscribed in the constructor, releases the lease and
        /// disposes the timer, menus and bar managers. Removing a freshly created delegate works
        /// because delegates compare equal when they wrap the same method on the same target. With
        /// disposing false, the object is only marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (disposed)
                return;

            if (disposing)
            {
                this.grid.CustomizeContextMenu -= Grid_CustomizeContextMenu;

                //UnHook
                this.grid.XLabelMouseDown -= new MouseEventHandler(XChannelMouseDown);
                this.grid.YLabelMouseDown -= new MouseEventHandler(YChannelMouseDown);
                this.grid.ZLabelMouseDown -= new MouseEventHandler(DataChannelMouseDown);
                this.grid.MouseClick -= new MouseEventHandler(grid_MouseClick);
                this.grid.DefaultContextMenuPopup -= new EventHandler(Grid_DefaultContextMenuPopup);
                this.grid.RowSelected -= grid_RowSelected;
                this.grid.ColumnSelected -= grid_ColSelected;
                LoadManager.LoadControlChanged -=
                    new LoadControlChangedEvent(LoadManager_OnLoadControlChanged);
                AxisTemplateManager.OnGridAxisTemplateChanged -= this.OnAxisTemplateChanged;
                ChannelManager.ChannelSelectionChanged -= OnChannelSelectionChanged;
                ChannelManager.ChannelListChanged -= OnChannelListChanged;
                ChannelManager.FileAdded -= ChannelManager_FileAdded;
                ChannelManager.ChannelChanged -= this.ChannelManager_ChannelChanged;
                ChannelManager.SamplingChanged -= this.ChannelManager_SamplingChanged;
                ChannelManager.AvailableAdded -= ChannelManager_AvailableAdded;
                this.grid.Paint -= grid_Paint;
                this.grid.MouseDown -= Grid_MouseDown;
                this.grid.MouseUp -= Grid_MouseUp;
                // Releases the lease created in the constructor, together with the channels
                // requested on it.
                ChannelManager.ReleaseLease(this.LeaseID);

                #region CONTROL CLEANUP
                this.LiveUpdateTimer.Dispose();
                this.PopupMenuChannels.Dispose();
                this.BarManagerChannels.Dispose();
                this.RightClickMenu.Dispose();
                this.RightClickBarManager.Dispose();
                DORLATIX.Maps.TableConfigurationManager.TableConfigPosted -=
                    this.TableConfigurationManager_TableConfigPosted;
                #endregion CONTROL CLEANUP
            }
            disposed = true;
        }

        /// <summary>
        /// When the grid's own context menu opens while the edit-axes menu is visible, an Escape
        /// keystroke is sent to the focused window.
        /// </summary>
        private void Grid_DefaultContextMenuPopup(object sender, EventArgs e)
        {
            if(this.RightClickMenu.Visible == true)
            {
                SendKeys.Send("{ESC}");
            }
        }

        /// <summary>
        /// Any click on the grid body closes both DevExpress popups if they are showing.
        /// </summary>
        private void grid_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.PopupMenuChannels.Visible == true)
            {
                this.PopupMenuChannels.HidePopup();
            }

            if (this.RightClickMenu.Visible == true)
            {
                this.RightClickMenu.HidePopup();
            }
        }

        /// <summary>
        /// Selecting a row or column asks the load control to hold that breakpoint when the axis
        /// channel is a load-control channel; see SetLoadFromAxisChan.
        /// </summary>
        private void grid_RowSelected(object sender, DORLATIX.Controls.Grids.RowSelectedEventArgs e)
        {
            this.SetLoadFromAxisChan(this.YChannelID, e.yValue);
        }

        private void grid_ColSelected(object sender, DORLATIX.Controls.Grids.ColumnSelectedEventArgs e)
        {
            this.SetLoadFromAxisChan(this.XChannelID, e.xValue);
        }

        /// <summary>
        /// Maps an axis channel to a load-control source and sets both set points to the clicked
        /// breakpoint. Calculated pressure or AiaOutPrsChan maps to Throttle, calculated speed or
        /// AiaEngSpeed to Engine, AiaOutPosChan to Position, the four AiaInTq channels to Drag and
        /// OutPrs1/OutPrs2 to EM. Any other channel changes nothing.
        /// </summary>
        private void SetLoadFromAxisChan(ChannelID channelID, double value)
        {
            if (channelID != null)
            {
                if(channelID.ChannelType == ChannelTypeID.CalcDataPressure)
                {
                    LoadManager.SetLoadControl(LoadControlSource.Throttle, value, value);
                }
                else if(channelID.ChannelType == ChannelTypeID.CalcDataSpeed)
                {
                    LoadManager.SetLoadControl(LoadControlSource.Engine, value, value);
                }
                else if (channelID.SourceType == SourceTypeID.SvrData)
                {
                    if (channelID.SourceChannel == (uint)GridChannels.AiaOutPrsChan)
                    {
                        LoadManager.SetLoadControl(LoadControlSource.Throttle, value, value);
                    }
                    else if (channelID.SourceChannel == (uint)GridChannels.AiaEngSpeed)
                    {
                        LoadManager.SetLoadControl(LoadControlSource.Engine, value, value);
                    }
                    else if (channelID.SourceChannel == (uint)GridChannels.AiaOutPosChan)
                    {
                        LoadManager.SetLoadControl(LoadControlSource.Position, value, value);
                    }
                    else if (channelID.SourceChannel == (uint)GridChannels.AiaInTqChan1 ||
                        channelID.SourceChannel == (uint)GridChannels.AiaInTqChan2 ||
                        channelID.SourceChannel == (uint)GridChannels.AiaInTqChan3 ||
                        channelID.SourceChannel == (uint)GridChannels.AiaInTqChan4)
                    {
                        LoadManager.SetLoadControl(LoadControlSource.Drag, value, value);
                    }
                    else if (channelID.SourceChannel == (uint)GridChannels.OutPrs1Chan ||
                        channelID.SourceChannel == (uint)GridChannels.OutPrs2Chan)
                    {
                        LoadManager.SetLoadControl(LoadControlSource.EM, value, value);
                    }
                }
            }
        }

        //Cell Trace Positioning
        private void LoadManager_OnLoadControlChanged(Object sender, LoadControlChangedArgs e)
        {
            this.SetLoadControlMarkers(e.Source, e.SetPoint1, e.SetPoint2);
        }

        /// <summary>
        /// Rebuilds the load-control markers. Both axes are first marked as not carrying the load
        /// source; then, for the active source, any axis whose channel matches that source's
        /// channel is flagged and its indicator shown. Both axes can be flagged at once, and with
        /// no match neither is. Finally the set points are stored on the grid and the trace drawn
        /// at them.
        /// </summary>
        private void SetLoadControlMarkers(LoadControlSource source, double setPoint1, double setPoint2)
        {
            //Setup proper display
            if (channelMode == ChannelMode.LiveView)
            {
                this.grid.LoadControlCellTracing = true;
            }
            else if (channelMode == ChannelMode.FileComplete)
            {
                this.grid.LoadControlCellTracing = false;
            }

            this.grid.LoadSourceOnX = false;
            this.grid.LoadSourceOnY = false;

            // Set points are narrowed to float for the grid, and the same stored values are passed
            // to SetLoadControlCellTrace at the end.
            this.grid.LoadControlSetPoint1 = (float)setPoint1;
            this.grid.LoadControlSetPoint2 = (float)setPoint2;

            this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = false;
            this.grid.Appearance.LoadControlCellTracing.ShowYIndicator = false;

            //Mode based indicators
            if (source == LoadControlSource.Throttle)
            {
                if (this.YChannelID != null)
                {
                    if ((this.YChannelID.SourceType == SourceTypeID.SvrData &&
                        this.YChannelID.SourceChannel == (uint)GridChannels.AiaOutPrsChan) 
                        || this.YChannelID.ChannelType == ChannelTypeID.CalcDataPressure)
                    {
                        this.grid.LoadSourceOnY = true;
                        this.grid.Appearance.LoadControlCellTracing.ShowYIndicator = true;
                    }
                }

                if ((this.XChannelID != null) 
                    && ((this.XChannelID.SourceType == SourceTypeID.SvrData
                        && this.XChannelID.SourceChannel == (uint)GridChannels.AiaOutPrsChan)
                        || this.XChannelID.ChannelType == ChannelTypeID.CalcDataPressure))
                {
                    this.grid.LoadSourceOnX = true;
                    this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = true;
                }
            }
            else if (source == LoadControlSource.Engine)
            {
                if (this.YChannelID != null)
                {
                    if ((this.YChannelID.SourceType == SourceTypeID.SvrData &&
                        this.YChannelID.SourceChannel == (uint)GridChannels.AiaEngSpeed) 
                        || this.YChannelID.ChannelType == ChannelTypeID.CalcDataSpeed)
                    {
                        this.grid.LoadSourceOnY = true;
                        grid.Appearance.LoadControlCellTracing.ShowYIndicator = true;
                    }
                }

                if ((this.XChannelID != null) 
                    && ((this.XChannelID.SourceType == SourceTypeID.SvrData 
                        && this.XChannelID.SourceChannel == (uint)GridChannels.AiaEngSpeed)
                        || this.XChannelID.ChannelType == ChannelTypeID.CalcDataSpeed))
                {
                    this.grid.LoadSourceOnX = true;
                    this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = true;
                }
            }
            else if (source == LoadControlSource.Drag)
            {
                if (this.YChannelID != null &&
                    this.YChannelID.SourceType == SourceTypeID.SvrData)
                {
                    if (this.YChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan1 ||
                        this.YChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan2 ||
                        this.YChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan3 ||
                        this.YChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan4)
                    {
                        this.grid.LoadSourceOnY = true;
                        this.grid.Appearance.LoadControlCellTracing.ShowYIndicator = true;
                    }
                }

                if ((this.XChannelID != null) && (this.XChannelID.SourceType == SourceTypeID.SvrData
                    && (this.XChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan1 ||
                    this.XChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan2 ||
                    this.XChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan3 ||
                    this.XChannelID.SourceChannel == (uint)GridChannels.AiaInTqChan4)))
                {
                    this.grid.LoadSourceOnX = true;
                    this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = true;
                }
            }
            else if (source == LoadControlSource.EM)
            {
                if (this.YChannelID != null &&
                    this.YChannelID.SourceType == SourceTypeID.SvrData)
                {
                    if (this.YChannelID.SourceChannel == (uint)GridChannels.OutPrs2Chan ||
                        this.YChannelID.SourceChannel == (uint)GridChannels.OutPrs1Chan)
                    {
                        this.grid.LoadSourceOnY = true;
                        grid.Appearance.LoadControlCellTracing.ShowYIndicator = true;
                    }
                }

                if (this.XChannelID != null && this.XChannelID.SourceType == SourceTypeID.SvrData
                        && (this.XChannelID.SourceChannel == (uint)GridChannels.OutPrs2Chan ||
                        this.XChannelID.SourceChannel == (uint)GridChannels.OutPrs1Chan))
                {
                    this.grid.LoadSourceOnX = true;
                    this.grid.Appearance.LoadControlCellTracing.ShowXIndicator = true;
                }
            }

            this.grid.SetLoadControlCellTrace(this.grid.LoadControlSetPoint1,
                this.grid.LoadControlSetPoint2);
        }
        #endregion UTILITIES

        #region EVENT HANDLERS
        /// <summary>
        /// Queued to the UI thread. Only FileComplete reacts: the grid is invalidated so the paint
        /// overlay is checked again, then the axes and cells are rebuilt for the new run selection.
        /// </summary>
        private void OnChannelSelectionChanged()
        {

            Antifreeze.BeginInvoke_Async(() =>
            {
                if (channelMode != ChannelMode.LiveView)
                {
                    if (channelMode == ChannelMode.FileComplete)
                    {
                        this.grid.Invalidate();
                        this.ClearGrid();
                        this.UpdateGridAxisValues();
                        this.PutChannelsOnGrid(false);
                    }
                }
            });            

        }

        /// <summary>
        /// A newly loaded file is handled the same way as a selection change, so the overlay can
        /// disappear and the new run be plotted.
        /// </summary>
        private void ChannelManager_FileAdded(byte fileIdx){
            Antifreeze.BeginInvoke_Async(() =>
            {
                if (channelMode != ChannelMode.LiveView)
                {
                    if (channelMode == ChannelMode.FileComplete)
                    {
                        this.grid.Invalidate();
                        this.ClearGrid();
                        this.UpdateGridAxisValues();
                        this.PutChannelsOnGrid(false);
                    }
                }
            });
        }

        /// <summary>
        /// Re-posts itself to the UI thread when called from another thread. On the UI thread in
        /// LiveView it rebuilds axes and tables for the changed channel list; FileComplete ignores
        /// the event.
        /// </summary>
        private void OnChannelListChanged(IEnumerable<ChannelID> id, bool added)
        {

            if (Antifreeze.InvokeRequired)
            {
                Antifreeze.BeginInvoke_Async(() =>
                {
                    OnChannelListChanged(id, added);
                });
            }
            else
            {
                if (this.channelMode == ChannelMode.LiveView)
                {
                    this.UpdateGridAxisValues();
                }
            }
        }

        /// <summary>
        /// Fills the channel popup for the caption that was clicked, marking the channel currently
        /// on that axis. Any mode other than LiveView is offered file channels.
        /// </summary>
        private void PopulateContextMenu()
        {
            if (RightClickMenu.Visible) RightClickMenu.HidePopup();

            ChannelID selected = null;
            switch(this.ButtonClicked)
            {
                case GridButtonClicked.XButtonClicked:
                    selected = this.XChannelID;
                    break;


                case GridButtonClicked.YButtonClicked:
                    selected = this.YChannelID;
                    break;

                case GridButtonClicked.DataButtonClicked:
                    selected = this.DataChannelID;
                    break;
            }

            //Default to live view
            this.contextMenuManager.Populate(
                this.channelMode == ChannelMode.LiveView ? DORLATIX.Channels.ChannelMode.LiveView :
                    DORLATIX.Channels.ChannelMode.FileComplete, selected);
        }

        /// <summary>
        /// Rebuilds on any template change, without checking which channel the template belongs to:
        /// in LiveView the tables are emptied, in FileComplete the runs are replayed.
        /// </summary>
        private void OnAxisTemplateChanged(GridAxisChangedArgs e)
        {
            if (channelMode == ChannelMode.LiveView)
            {
                this.UpdateGridAxisValues();
                this.ResetData();
            }
            else if (channelMode == ChannelMode.FileComplete)
            {
                this.UpdateGridAxisValues();
                this.PutChannelsOnGrid(false);
            }
        }

        /// <summary>
        /// Handles the extra "None" entry added in YChannelMouseDown, routing it through
        /// ContextMenuManager_ChannelSelected as a Y selection.
        /// </summary>
        private void ContextMenuItemClicked(object sender, DevX.ItemClickEventArgs e)
        {
            if (this.ButtonClicked == GridButtonClicked.YButtonClicked)
            {
                ContextMenuManager_ChannelSelected(sender,
                    new ChannelSelectedEventArgs(null, this.YChannelID, e.Item));
            }
        }

        /// <summary>
        /// A right button opens the edit-axes menu; any other button records the Z axis as the
        /// target and opens the channel picker at the cursor.
        /// </summary>
        private void DataChannelMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.OnAxisRightClicked(GridAxis.Z);
            }
            else
            {
                this.ButtonClicked = GridButtonClicked.DataButtonClicked;
                this.PopulateContextMenu();
                this.PopupMenuChannels.ShowPopup(this.BarManagerChannels, Control.MousePosition);
            }
        }

        private void XChannelMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.OnAxisRightClicked(GridAxis.X);
            }
            else
            {
                this.ButtonClicked = GridButtonClicked.XButtonClicked;
                this.PopulateContextMenu();
                this.PopupMenuChannels.ShowPopup(this.BarManagerChannels, Control.MousePosition);
            }
        }

        private void YChannelMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.OnAxisRightClicked(GridAxis.Y);
            }
            else
            {
                // Beyond what the X and Z captions do, the Y picker gets an extra "None" entry,
                // created on each click and handled by ContextMenuItemClicked.
                this.ButtonClicked = GridButtonClicked.YButtonClicked;

                this.PopulateContextMenu();

                DevX.BarButtonItem None = new DevX.BarButtonItem(this.BarManagerChannels, "None");
                None.ItemClick += new DevX.ItemClickEventHandler(ContextMenuItemClicked);

                this.PopupMenuChannels.ItemLinks.Add(None);
                this.PopupMenuChannels.ShowPopup(this.BarManagerChannels, Control.MousePosition);
            }
        }

        /// <summary>
        /// Replaces the right-click menu's contents with a single "Edit Grid Axes" item whose
        /// handler raises NotifyEditGridAxes for the clicked axis; the channel popup is hidden
        /// first.
        /// </summary>
        private void OnAxisRightClicked(GridAxis axis)
        {
            if (PopupMenuChannels.Visible)
                PopupMenuChannels.HidePopup();

            RightClickMenu.ClearLinks();

            DevX.BarButtonItem editGridAxis = new DevX.BarButtonItem(RightClickBarManager, "Edit Grid Axes");

            switch (axis)
            {
                case GridAxis.X:
                    editGridAxis.ItemClick += XAxisRightClickMenu_ItemClick;
                    break;
                case GridAxis.Y:
                    editGridAxis.ItemClick += YAxisRightClickMenu_ItemClick;
                    break;
                case GridAxis.Z:
                    editGridAxis.ItemClick += DataAxisRightClickMenu_ItemClick;
                    break;
            }

            RightClickMenu.ItemLinks.Add(editGridAxis);
            RightClickMenu.ShowPopup(RightClickBarManager, Control.MousePosition);
        }

        private void XAxisRightClickMenu_ItemClick(object sender, DevX.ItemClickEventArgs e)
        {
            // The caption test has to match the text given to the item in OnAxisRightClicked.
            if (e.Item.Caption == "Edit Grid Axes")
            {
                if (NotifyEditGridAxes != null)
                {
                    NotifyEditGridAxes(this, new EditGridAxisEventArgs(GridAxis.X));
                }
            }
        }

        private void YAxisRightClickMenu_ItemClick(object sender, DevX.ItemClickEventArgs e)
        {
            if (e.Item.Caption == "Edit Grid Axes")
            {
                if (NotifyEditGridAxes != null)
                {
                    NotifyEditGridAxes(this, new EditGridAxisEventArgs(GridAxis.Y));
                }
            }
        }

        private void DataAxisRightClickMenu_ItemClick(object sender, DevX.ItemClickEventArgs e)
        {
            if (e.Item.Caption == "Edit Grid Axes")
            {
                if (NotifyEditGridAxes != null)
                {
                    NotifyEditGridAxes(this, new EditGridAxisEventArgs(GridAxis.Z));
                }
            }
        }



        #endregion EVENT HANDLERS

        #region GRID MANAGEMENT

        //Clears the grid
        private void ClearGrid()
        {
            //Try to get a lock on the grid, but not forever
            if (Monitor.TryEnter(this._gridDataSync, 500))
            {
                // Waits at most 500 ms for _gridDataSync; if the lock is not acquired, the grid is
                // left as it was. On success the grid gets AutoNumBreakPoints rows and columns and
                // is emptied, while the tables are left untouched.
                try
                {
                    //reset row/col count
                    this.grid.RowCount = AutoNumBreakPoints;
                    this.grid.ColumnCount = AutoNumBreakPoints;
                    this.grid.ClearValues();
                }
                finally
                {
                    Monitor.Exit(this._gridDataSync);
                }
            }
        }

        private void GetAutoAxisValues(ChannelID actualChannelID, out float[] headers)
        {
            // Auto axes always get AutoNumBreakPoints breakpoints.
            InterpolateAxisValues(actualChannelID, this.AutoNumBreakPoints, out headers);            
        }

        private void InterpolateAxisValues(ChannelID actualChannelID, int numBreakPoints, out float[] headers)
		{
			// Spreads numBreakPoints values from the channel's smallest to its largest recorded
			// sample. Rounding gets finer as the step shrinks: 1 decimal for steps of 1 or more,
			// up to 6 below 0.0001. Example: min 500, max 6500, 20 points gives a range of 6000
			// and a step of about 315.79 at one decimal, so 500, 815.8, 1131.6 and on to about
			// 6500. A channel with no spread gets 0, 1, 2 and so on.
			float min = (float)ChannelManager.GetChannelMinSample(actualChannelID);
			// From here max holds the range, max minus min, not the maximum itself.
			float max = (float)ChannelManager.GetChannelMaxSample(actualChannelID) -
				min;

			if(max > 0f)
			{
				float diff = max / (float)(numBreakPoints - 1);
				int decMask = 0;
                // Example: a step of 0.05 falls in the 0.01 band, so breakpoints keep 3 decimals.
                if (diff >= 1)
				{
					decMask = 1;
				}
				else if(diff >= 0.1f)
				{
					decMask = 2;
				}
				else if(diff >= 0.01f)
				{
					decMask = 3;
				}
				else if(diff >= 0.001f)
				{
					decMask = 4;
				}
				else if(diff >= 0.0001f)
				{
					decMask = 5;
				}
                else
                {
                    decMask = 6;
                }

				//set initial values 
				headers = new float[numBreakPoints];
				headers[0] = (float) Math.Round(min, decMask);

				// Breakpoints come from repeated addition of the unrounded step, and only the
				// stored copy is rounded, so rounding does not build up along the axis.
				float step = min;
				for(int i=1; i < numBreakPoints; i++)
				{
                    step += diff;
					headers[i] =  (float) Math.Round(step, decMask);
				}
			}
			else
			{
				//flat
				headers = new float[numBreakPoints];                

				// The loop starts at 1; headers[0] keeps the array's default of 0.
				for (int i=1; i < numBreakPoints; i++)
				{
					headers[i] = i;
				}
			}
		}

        private bool TryGetActualSelectedChannels(out ChannelID xChannelID, out ChannelID yChannelID, out ChannelID zChannelID)
        {
            // Copies the X, Y and data IDs with FileIndex set to the displayed run: the first
            // selected one, else the first loaded one. Returns false with all three null when any
            // channel is unset or no run is loaded.
            bool results = false;
            xChannelID = null;
            yChannelID = null;
            zChannelID = null;

            byte fileIdx = ChannelManager.GetFirstSelectedFileIndex();

            if (fileIdx == 255)
            {
                //Get the used indexes
                List<byte> indexes = ChannelManager.GetUsedFileIndexes();

                if (indexes.Count > 0)
                {
                    fileIdx = indexes[0];
                }
            }

            if (this.XChannelID != null && this.YChannelID != null && this.DataChannelID != null && fileIdx != 255)
            {
                xChannelID = new ChannelID(this.XChannelID);
                xChannelID.FileIndex = fileIdx;

                yChannelID = new ChannelID(this.YChannelID);
                yChannelID.FileIndex = fileIdx;

                zChannelID = new ChannelID(this.DataChannelID);
                zChannelID.FileIndex = fileIdx;

                results = true;
            }

            return results; 
        }

        private void AutoscaleAxis(ChannelID chan)
        {
            // Only channels available now are rescaled. An existing template keeps its point count
            // but gets new values over the channel's range; without one, AutoNumBreakPoints points
            // are generated. Either way the result is stored as the template. Example: an 11-point
            // template on a channel spanning 0 to 5000 becomes 0, 500 and on to 5000.
            if (chan.IsAvailable())
            {
                float[] axis = AxisTemplateManager.GetGridAxis(chan);
                if (axis != null)
                {
                    if (axis.Length > 0)
                    {
                        InterpolateAxisValues(chan, axis.Length, out axis);
                    }
                }
                else
                {
                    this.GetAutoAxisValues(chan, out axis);
                }

                AxisTemplateManager.SetGridAxis(chan, axis);
            }
        }

        public void Autoscale()
        {
            // Rescales the X and Y templates from the displayed run, which needs all three
            // channels and a loaded run. It then rebuilds in either mode, even when nothing was
            // rescaled.
            ChannelID xChannel, yChannel, zChannel;
            if (this.TryGetActualSelectedChannels(out xChannel, out yChannel, out zChannel))
            {
                AutoscaleAxis(xChannel);
                AutoscaleAxis(yChannel);
            }

            if (channelMode == ChannelMode.LiveView)
            {
                this.UpdateGridAxisValues();
                this.ResetData();
            }
            else if (channelMode == ChannelMode.FileComplete)
            {
                this.UpdateGridAxisValues();
                this.PutChannelsOnGrid(false);
            }
        }

        public void UpdateCellTrace(float xValue, float yValue, bool forceUpdate = false)
        {
                //Update cell trace, freeze update
                Antifreeze.AutoBeginInvoke_Async(() =>
                {
                    this.lastCellTraceUpdate = HighAccuracyTimer.Now;

                    if (float.IsNaN(xValue) || float.IsNaN(yValue))
                    {
                        this.grid.Appearance.CellTracing.ShowIndicator = false;
                    }
                    else
                    {
                        this.grid.Appearance.CellTracing.ShowIndicator = this.showCellTrace;
                        //Update the cell trace
                        this.grid.SetTraceValue(xValue, yValue);

                        if (this.AllowAutoscroll && !this.isGridMouseDown)
                        {
                            this.AutoscrollToCellTrace(xValue, yValue);
                        }
                    }
                });
        }

        /// <summary>
        /// Auto-scrolls the grid to bring the cell tracing into view
        /// </summary>
        public void AutoscrollToCellTrace(float xval, float yval)
        {
            // Finds the column and row whose interval holds the value, for rising or falling axes.
            // Values before the first breakpoint give index 0 and values past the last give the
            // last index. Example on X breakpoints 0, 10, 20, 30: 25 gives column 2, 40 gives
            // column 3 and -5 gives column 0.
            var row = 0;
            var col = 0;
            if (this.grid.ColumnCount > 1)
            {
                col = grid.ColumnCount - 1;

                //check left bound
                if (this.grid.GetXValue(0) < this.grid.GetXValue(grid.ColumnCount - 1))
                {
                    if (xval <= this.grid.GetXValue(0))
                    {
                        col = 0;
                    }
                }
                else
                {
                    if (xval >= this.grid.GetXValue(0))
                    {
                        col = 0;
                    }
                }

                for (int i = 0; i < (this.grid.ColumnCount); i++)
                {
                    //never bump up against right bound (can go past it as much as you want)
                    if (i < (this.grid.ColumnCount - 1))
                    {
                        // Each interval is closed at its start and open at its end, so a value
                        // exactly on breakpoint 10 picks column 1, not column 0.
                        if ((xval >= this.grid.GetXValue(i) && xval < this.grid.GetXValue(i + 1)))
                        {
                            col = i;
                            break;
                        }
                        else if ((xval <= this.grid.GetXValue(i) && xval > this.grid.GetXValue(i + 1)))
                        {
                            col = i;
                            break;
                        }
                    }
                }            
            }

            if (this.grid.RowCount > 1)
            {
                row = grid.RowCount - 1;

                //check bottom bound
                if (this.grid.GetYValue(0) < this.grid.GetYValue(grid.RowCount - 1))
                {
                    if (yval <= this.grid.GetYValue(0))
                    {
                        row = 0;
                    }
                }
                else
                {
                    if (yval >= this.grid.GetYValue(0))
                    {
                        row = 0;
                    }
                }

                // Rows use the same half-open rule, and a value beyond the last breakpoint keeps
                // the last row.
                for (int i = 0; i < (this.grid.RowCount - 1); i++)
                {
                    //never bump down against top bound (can go past it as much as you want)
                    if ((yval >= this.grid.GetYValue(i) && yval < this.grid.GetYValue(i + 1)))
                    {
                        row = i;
                      break;
                    }
                    else if ((yval <= this.grid.GetYValue(i) && yval > this.grid.GetYValue(i + 1)))
                    {
                        row = i;
                      break;
                    }
                }
            }

            // GetCell is given indexes one higher than the column and row found above; nothing
            // scrolls if it returns null.
            Cell cellToScrollTo = this.grid.GetCell(col + 1, row + 1);
            if (cellToScrollTo != null)
            {
                this.grid.ScrollCellIntoView(cellToScrollTo);
            }
        }

        /// <summary>
        /// Sets up the grid axis labels...
        /// </summary>
        public void SetupGridAxisLabels()
        {
            //Set grid channel captions
            if (this.XChannelID != null)
            {
                // Captions come from TryGetChannelNameWithSupportedFallback. An ID it cannot name
                // shows the localized "Unknown" and a null ID shows "None"; Y and Z follow the
                // same rule.
                string name;
                if (ChannelManager.TryGetChannelNameWithSupportedFallback(this.XChannelID, out name))
                {
                    this.grid.XCaption = name;
                }
                else
                {
                    this.grid.XCaption = "Unknown".Localize();
                }
            }
            else
            {
                this.grid.XCaption = "None".Localize();
            }

            if (this.YChannelID != null)
            {
                string name;
                if (ChannelManager.TryGetChannelNameWithSupportedFallback(this.YChannelID, out name))
                {
                    this.grid.YCaption = name;
                }
                else
                {
                    this.grid.YCaption = "Unknown".Localize();
                }
            }
            else
            {
                this.grid.YCaption = "None".Localize();
            }

            if (this.DataChannelID != null)
            {
                string name;
                if (ChannelManager.TryGetChannelNameWithSupportedFallback(this.DataChannelID, out name))
                {
                    this.grid.ZCaption = name;
                }
                else
                {
                    this.grid.ZCaption = "Unknown".Localize();
                }
            }
            else
            {
                this.grid.ZCaption = "None".Localize();
            }
        }

        //Generic call to update the grid
        public void UpdateGridAxisValues()
        {
            // Rebuilds captions, axes and tables from the current channel IDs without reading any
            // samples. X and Y take their template from AxisTemplateManager, or 0 to 100 in steps
            // of 10 (11 breakpoints) when none exists. The tables are recreated to match, so
            // accumulated data is discarded.
            try
            {
                this.grid.SuspendPainting();
                this.SetupGridAxisLabels();

                //Set the grid axis' from the template that is on disk
                this.ManualXAxis = AxisTemplateManager.GetGridAxis(this.XChannelID);
                float[] xAxis;
                if (this.ManualXAxis != null)
                {
                    xAxis = ManualXAxis;
                }
                else
                {
                    xAxis = new float[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
                }

                float[] yAxis;
                if (this.YChannelID != null)
                {
                    this.ManualYAxis = AxisTemplateManager.GetGridAxis(this.YChannelID);
                    if (this.ManualYAxis != null)
                    {
                        yAxis = ManualYAxis;
                    }
                    else
                    {
                        yAxis = new float[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
                    }

                }
                else
                {
                    // A single row at 0: GetWideWeights maps every Y value to row 0 with full
                    // weight, which makes the grid one-dimensional.
                    yAxis = new float[1];
                }

                if (xAxis != null)
                {
                    this.grid.XValues = xAxis;
                }

                if (yAxis != null)
                {
                    this.grid.YValues = yAxis;
                }

                if (xAxis != null && yAxis != null)
                {
                    this.CreateTables(xAxis, yAxis);
                }
            }
            finally
            {
                // Painting resumes in finally, so a failing template lookup does not leave the
                // grid frozen.
                this.grid.ResumePainting(true);
            }
        }

        /// <summary>
        /// Recomputes every cell from recorded runs. Captions come from copies of the IDs pointed
        /// at the displayed run. Given X and data channels and a loaded run, axes come from
        /// templates or are spread over the displayed run's range, and the tables are rebuilt and
        /// reset. Each selected run, or every loaded run when none is selected, is then replayed
        /// into the tables before PutDataOnGrid draws them. Any exception is logged and the grid
        /// cleared.
        /// </summary>
        public void PutChannelsOnGrid(bool autoscale=false)
        {
            try
            {
                // Painting stays suspended for the whole replay, so the grid draws once at the end
                // rather than per sample.
                this.grid.SuspendPainting();
                this.ResetData();

                byte fileIdx = ChannelManager.GetFirstSelectedFileIndex();
                
                if (fileIdx == 255)
                {
                    //Get the used indexes
                    List<byte> indexes = ChannelManager.GetUsedFileIndexes();

                    if (indexes.Count > 0)
                    {
                        fileIdx = indexes[0];
                    }
                }

                ChannelID xChannelID = null;
                ChannelID yChannelID = null;
                ChannelID zChannelID = null;
                try
                {
                    //Must do this to avoid situation where the file is in the list, but is one that is not currently
                    //being looked at such that the file complete data could not be obtained...
                    if (this.XChannelID != null && fileIdx != 255)
                    {
                        //create copy of XChannelID pointing at the displayed file
                        xChannelID = new ChannelID(this.XChannelID);
                        // Only this copy gets the run's file index; the stored XChannelID is a
                        // separate object and keeps whatever file index it had.
                        xChannelID.FileIndex = fileIdx;

                        string name;
                        if (ChannelManager.TryGetChannelNameWithSupportedFallback(xChannelID, out name))
                        {
                            this.grid.XCaption = name;
                        }
                        else
                        {
                            this.grid.XCaption = "Unknown".Localize();
                        }
                    }
                    else if (this.XChannelID == null)
                    {
                        this.grid.XCaption = "None".Localize();
                    }

                    if (this.YChannelID != null && fileIdx != 255)
                    {
                        //create copy of YChannelID pointing at the displayed file
                        yChannelID = new ChannelID(this.YChannelID);
                        yChannelID.FileIndex = fileIdx;

                        string name;
                        if (ChannelManager.TryGetChannelNameWithSupportedFallback(yChannelID, out name))
                        {
                            this.grid.YCaption = name;
                        }
                        else
                        {
                            this.grid.YCaption = "Unknown".Localize();
                        }
                    }
                    else if (this.YChannelID == null)
                    {
                        this.grid.YCaption = "None".Localize();
                    }

                    if (this.DataChannelID != null && fileIdx != 255)
                    {
                        //create copy of DataChannelID pointing at the displayed file
                        zChannelID = new ChannelID(this.DataChannelID);
                        zChannelID.FileIndex = fileIdx;

                        string name;
                        if (ChannelManager.TryGetChannelNameWithSupportedFallback(zChannelID, out name))
                        {
                            this.grid.ZCaption = name;
                        }
                        else
                        {
                            this.grid.ZCaption = "Unknown".Localize();
                        }
                    }
                    else if (this.DataChannelID == null)
                    {
                        this.grid.ZCaption = "None".Localize();
                    }
                }
                catch(Exception eX)
                {
                  // A caption failure is logged and does not stop the rebuild below.
                  Logger.Log(eX);
                }

                //Make sure we have a basic Channel and all the data is not null and if a new file has been added all the data exists
                if (this.XChannelID != null && this.DataChannelID != null && fileIdx != 255)
                {
                    //Set the grid axis'
                    //First check grid axis files, then auto axis
                    this.ManualXAxis = AxisTemplateManager.GetGridAxis(this.XChannelID);

                    float[] xAxis, yAxis;
                    if (this.ManualXAxis != null)
                    {
                        xAxis = this.ManualXAxis;
                    }
                    else
                    {
                        // Auto axes are computed from the displayed run's copy, so the spread
                        // follows that run's smallest and largest samples.
                        this.GetAutoAxisValues(xChannelID, out xAxis);
                    }

                    if (this.YChannelID != null)
                    {
                        this.ManualYAxis = AxisTemplateManager.GetGridAxis(this.YChannelID);

                        if (this.ManualYAxis != null)
                        {
                            yAxis = this.ManualYAxis;
                        }
                        else
                        {
                            this.GetAutoAxisValues(yChannelID, out yAxis);
                        }

                    }
                    else
                    {
                        // No Y channel gives a single row at 0, as in UpdateGridAxisValues.
                        yAxis = new float[1];
                    }

                    this.grid.FreePoints.Clear();

                    //Apply the axes to the grid and tables
                    this.grid.XValues = xAxis;
                    this.grid.YValues = yAxis;
                    this.CreateTables(xAxis, yAxis);
                    // Newly created tables carry no sentinels, so ResetData runs again to lay down
                    // the Highest and Lowest starting values before the replay.
                    this.ResetData();

                    //Get the existing axes
                    float[] gridXAxis = this.grid.XValues,
                        gridYAxis = this.grid.YValues;

                    // The loop position i, not the run's file index, is passed on as fileIdx, so
                    // the first run in this list fills Avg1 and the second fills Avg2 for
                    // DataMode.Diff.
                    List<byte> fileIndices = ChannelManager.GetSelectedFileIndices();
                    if (fileIndices.Count == 0) //no file selected so plot all loaded runs
                    {
                        fileIndices = ChannelManager.GetUsedFileIndexes();
                    }

                    for (int i = 0; i < fileIndices.Count; i++)
                    {
                        byte index = fileIndices[i];

                        xChannelID = new ChannelID(this.XChannelID);
                        xChannelID.FileIndex = index;

                        yChannelID = new ChannelID(this.YChannelID);
                        yChannelID.FileIndex = index;

                        zChannelID = new ChannelID(this.DataChannelID);
                        zChannelID.FileIndex = index;

                        // A run whose data channel is missing is skipped. A missing X makes the
                        // run add nothing, and a missing Y with X present falls back to the
                        // one-axis path.
                        bool validX = xChannelID.IsAvailable();
                        bool validY = yChannelID.IsAvailable();
                        bool validZ = zChannelID.IsAvailable();

                        if (validZ)
                        {
                            // The samples are copied into a new list before
                            // CustomFilterChannelData handlers see it, so a handler can drop
                            // entries for this pass only.
                            List<Sample> samples = new List<Sample>(ChannelManager.GetAllChannelSamples(zChannelID));

                            CustomFilterChannelData?.Invoke(this, new CustomFilterChannelDataEventArgs(zChannelID, samples));

                            foreach (Sample s in samples)
                            {
                                // s.IsValid screens each sample first; IsValid below also rejects
                                // NaN, infinities and double.MaxValue in the data and in the
                                // looked-up axis values.
                                if (s.IsValid())
                                {
                                    if (validX && validY)
                                    {
                                        //Lookup the value of the X/Y for this sample, and put Z in the grid at the nearest indexes
                                        double x = ChannelManager.GetChannelValueAtTime(xChannelID, s.Time);
                                        double y = ChannelManager.GetChannelValueAtTime(yChannelID, s.Time);

                                        if (this.IsValid(s.Value) && this.IsValid(x) && this.IsValid(y))
                                        {
                                            this.UpdateGrid2d((float)x, (float)y,
                                                gridXAxis, gridYAxis, (float)s.Value, i);

                                            //Add to Free Points
                                            this.grid.FreePoints.Add(
                                                new GridPoint()
                                                {
                                                    X = x,
                                                    Y = y,
                                                    Z = 0.5d,
                                                    PointColor = ChannelColors.GetPrimaryColor(index),
                                                    Time = s.Time
                                                });
                                        }
                                    }
                                    else if (validX)
                                    {
                                        //Just a 1D display
                                        double x = ChannelManager.GetChannelValueAtTime(xChannelID, s.Time);

                                        if (this.IsValid(s.Value) && this.IsValid(x))
                                        {
                                            // One-axis replay uses the same run position i, so
                                            // Diff works for 1D grids as well.
                                            this.UpdateGrid1d((float)x, gridXAxis, (float)s.Value, i);
                                        }

                                        this.grid.FreePoints.Add(
                                            new GridPoint()
                                            {
                                                X = x,
                                                Y = 0.0,
                                                Z = 0.5d,
                                                PointColor = ChannelColors.GetPrimaryColor(index),
                                                Time = s.Time
                                            });
                                    }
                                }
                            }
                        }
                    }
                    // Draws every cell once from the filled tables in the current DataMode.
                    this.PutDataOnGrid();
                }
            }
            catch (Exception eX)
            {
                Logger.Log(eX);
                // On failure the grid is cleared, with rows and columns reset, rather than left
                // part-filled.
                this.ClearGrid();
            }
            finally
            {
                this.grid.ResumePainting(true);
            }
        }

        private void PutDataOnGrid()
        {
            // Writes every cell from the tables for the current DataMode, using NaN for cells with
            // nothing to show. Here any non-zero weight is enough to show an average, whereas the
            // live refresh uses WeightThreshold. Diff needs both runs to have touched the cell.
            this.grid.SuspendPainting();
            this.grid.BeginChangingCellValues();
            try
            {
                //Based on the data set, put values in the cell
                lock (_gridDataSync)
                {
                    for (int col = 0; col < this.grid.XValues.Length; col++)
                    {
                        for (int row = 0; row < this.grid.YValues.Length; row++)
                        {
                            // While the tables are null, before the first CreateTables, the loop
                            // leaves every cell as it is.
                            if (this.CellWeight != null &&
                            this.CellData != null && this.HitCount != null &&
                            this.CellHighest != null && CellLowest != null && this.CellMostRecent != null)
                            {
                                switch (this.dataMode)
                                {
                                    case DataMode.Averages:
                                        if (CellWeight[col, row] > 0)
                                        {
                                            this.grid.SetCellValue(col, row, this.CellData[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.Weights:
                                        if (CellWeight[col, row] != 0)
                                        {
                                            this.grid.SetCellValue(col, row, this.CellWeight[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.HitCounts:
                                        if (HitCount[col, row] > 0)
                                        {
                                            this.grid.SetCellValue(col, row, this.HitCount[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.Highest:
                                        if (CellHighest[col, row] > float.MinValue)
                                        {
                                            this.grid.SetCellValue(col, row, this.CellHighest[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.Lowest:
                                        if (CellLowest[col, row] < float.MaxValue)
                                        {
                                            this.grid.SetCellValue(col, row, this.CellLowest[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.Recent:
                                        if (this.CellWeight[col, row] > 0)
                                        {
                                            this.grid.SetCellValue(col, row, this.CellMostRecent[col, row], true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    case DataMode.None:
                                        this.grid.SetCellValue(col, row, float.NaN, true);
                                        break;

                                    case DataMode.Diff:
                                        if (this.CellCount1[col, row] != 0 && this.CellCount2[col, row] != 0)
                                        {
                                            float v = this.CellAvg1[col, row] - this.CellAvg2[col, row];
                                            this.grid.SetCellValue(col, row, v, true);
                                        }
                                        else
                                        {
                                            this.grid.SetCellValue(col, row, float.NaN, true);
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                this.grid.ResumePainting(true);
                this.grid.EndChangingCellValues(null);
            }
        }

        //Sets the dyno source index based upon the channel mode
        private void FixDynoChannelSourceIndexes()
        {
            // Server-data channels are pointed at a source index: in LiveView the first one
            // ChannelManager lists as available for the channel, otherwise index 0. Other source
            // types and the DFCO channel are not touched.
            if (this.channelMode == ChannelMode.LiveView)
            {
                if (this.XChannelID != null)
                {
                    if (this.XChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        List<ChannelID> ids = ChannelManager.GetAvailibleChannelIDs(this.XChannelID);
                        if (ids.Count > 0)
                        {
                            //Select the first one
                            this.XChannelID.SourceIndex = ids[0].SourceIndex;
                        }
                    }
                }

                if (this.YChannelID != null)
                {
                    if (this.YChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        List<ChannelID> ids = ChannelManager.GetAvailibleChannelIDs(this.YChannelID);
                        if (ids.Count > 0)
                        {
                            //Select the first one
                            this.YChannelID.SourceIndex = ids[0].SourceIndex;
                        }
                    }
                }

                if (this.DataChannelID != null)
                {
                    if (this.DataChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        List<ChannelID> ids = ChannelManager.GetAvailibleChannelIDs(this.DataChannelID);
                        if (ids.Count > 0)
                        {
                            //Select the first one
                            this.DataChannelID.SourceIndex = ids[0].SourceIndex;
                        }
                    }
                }
            }
            else
            {
                if (this.XChannelID != null)
                {
                    if (this.XChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        this.XChannelID.SourceIndex = 0;
                    }
                }

                if (this.YChannelID != null)
                {
                    if (this.YChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        this.YChannelID.SourceIndex = 0;
                    }
                }

                if (this.DataChannelID != null)
                {
                    if (this.DataChannelID.SourceType == SourceTypeID.SvrData)
                    {
                        this.DataChannelID.SourceIndex = 0;
                    }
                }
            }
        }
        #endregion GRID MANAGEMENT

        #region TEMPLATES
        public void SaveTemplate(string fileName)
        {
            // Writes the X, Y and data channel identities and the manual axes as XML, then reads
            // the file back through the embedded GridTemplateSchema.xsd. ValidationCallBack throws
            // on the first schema problem, so an invalid result raises InvalidOperationException
            // after the file has been written.
            GridTemplate template = new GridTemplate();

            if (this.XChannelID != null)
            {
                template.XAxisID = new GridChannelIDType();
                template.XAxisID.DeviceType = (ushort)this.XChannelID.SourceType;
                template.XAxisID.Index = XChannelID.SourceIndex;
                template.XAxisID.ChannelType = (ushort)this.XChannelID.ChannelType;
                template.XAxisID.DeviceChannel = this.XChannelID.SourceChannel;
            }

            if (this.YChannelID != null)
            {
                template.YAxisID = new GridChannelIDType();
                template.YAxisID.DeviceType = (ushort)this.YChannelID.SourceType;
                template.YAxisID.Index = YChannelID.SourceIndex;
                template.YAxisID.ChannelType = (ushort)this.YChannelID.ChannelType;
                template.YAxisID.DeviceChannel = this.YChannelID.SourceChannel;
            }

            if (this.DataChannelID != null)
            {
                template.ZAxisID = new GridChannelIDType();
                template.ZAxisID.DeviceType = (ushort)this.DataChannelID.SourceType;
                template.ZAxisID.Index = DataChannelID.SourceIndex;
                template.ZAxisID.ChannelType = (ushort)this.DataChannelID.ChannelType;
                template.ZAxisID.DeviceChannel = this.DataChannelID.SourceChannel;
            }

            // Manual axes are saved as held; each is null when no template existed for its channel
            // at the last axis rebuild.
            template.XAxisValues = this.ManualXAxis;
            template.YAxisValues = this.ManualYAxis;

            System.Xml.Serialization.XmlSerializer serializer =
               new System.Xml.Serialization.XmlSerializer(typeof(DORLATIX.Controls.Managers.Grids.GridTemplate));
            using (System.IO.TextWriter writer = new System.IO.StreamWriter(fileName))
            {
                try
                {
                    serializer.Serialize(writer, template);
                }
                finally { writer.Close(); }
            }

            //Validation stuff...
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"DORLATIX.Controls.Managers.GridTemplateSchema.xsd");

            settings.Schemas.Add(
					null, System.Xml.XmlReader.Create(stream));
				settings.ValidationType = System.Xml.ValidationType.Schema;
				settings.ValidationEventHandler +=
					new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

				doc.Load(fileName);
				// Reading to the end drives the schema validation; the data read is discarded.
				System.Xml.XmlReader r = System.Xml.XmlReader.Create(
					new System.IO.StringReader(doc.InnerXml), settings);
				while (r.Read()) ;
        }

        public void LoadTemplate(string fileName, bool loadAxes=false)
        {

            //verify the damn thing
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
				"DORLATIX.Controls.Managers.GridTemplateSchema.xsd");

            settings.Schemas.Add(
					null, System.Xml.XmlReader.Create(stream));
				settings.ValidationType = System.Xml.ValidationType.Schema;
				settings.ValidationEventHandler +=
					new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);

				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

				// The file is loaded into an XmlDocument and its markup read again through the
				// validating reader.
				doc.Load(fileName);
				System.Xml.XmlReader r = System.Xml.XmlReader.Create(
					new System.IO.StringReader(doc.InnerXml), settings);
				while (r.Read()) ;

            DORLATIX.Controls.Managers.Grids.GridTemplate template =
                new DORLATIX.Controls.Managers.Grids.GridTemplate();
            System.Xml.Serialization.XmlSerializer serializer =
                new System.Xml.Serialization.XmlSerializer(typeof(DORLATIX.Controls.Managers.Grids.GridTemplate));
            using (System.IO.TextReader tw = new System.IO.StreamReader(fileName))
            {
                try
                {
                    template = (DORLATIX.Controls.Managers.Grids.GridTemplate)serializer.Deserialize(tw);

                    //Set the settings for the axes...
                    if (template.XAxisID != null)
                    {
                        // An axis absent from the file keeps its current channel ID.
                        this.XChannelID = new ChannelID();
                        this.XChannelID.SourceType = (SourceTypeID)template.XAxisID.DeviceType;
                        this.XChannelID.SourceIndex = template.XAxisID.Index;
                        this.XChannelID.ChannelType = (ChannelTypeID)template.XAxisID.ChannelType;
                        this.XChannelID.SourceChannel = template.XAxisID.DeviceChannel;

                        //set file index to always point to current
                        this.XChannelID.FileIndex = 255;
                    }

                    if (template.YAxisID != null)
                    {
                        this.YChannelID = new ChannelID();
                        this.YChannelID.SourceType = (SourceTypeID)template.YAxisID.DeviceType;
                        this.YChannelID.SourceIndex = template.YAxisID.Index;
                        this.YChannelID.ChannelType = (ChannelTypeID)template.YAxisID.ChannelType;
                        this.YChannelID.SourceChannel = template.YAxisID.DeviceChannel;

                        //set file index to always point to current
                        this.YChannelID.FileIndex = 255;
                    }

                    if (template.ZAxisID != null)
                    {
                        this.DataChannelID = new ChannelID();
                        this.DataChannelID.SourceType = (SourceTypeID)template.ZAxisID.DeviceType;
                        this.DataChannelID.SourceIndex = template.ZAxisID.Index;
                        this.DataChannelID.ChannelType = (ChannelTypeID)template.ZAxisID.ChannelType;
                        this.DataChannelID.SourceChannel = template.ZAxisID.DeviceChannel;

                        //set file index to always point to current
                        this.DataChannelID.FileIndex = 255;
                    }

                    // Source indexes read from the file are replaced for the current mode before
                    // any axis lookup.
                    this.FixDynoChannelSourceIndexes();

                    if (loadAxes == true)
                    {
                        //Set axes
                        if (template.XAxisValues != null && template.XAxisValues.Length > 0)
                        {
                            // Stored as the channel's template so UpdateGridAxisValues below picks
                            // these breakpoints up.
                            this.ManualXAxis = template.XAxisValues;
                            AxisTemplateManager.SetGridAxis(this.XChannelID, this.ManualXAxis);
                        }

                        if (template.YAxisValues != null && template.YAxisValues.Length > 0)
                        {
                            this.ManualYAxis = template.YAxisValues;
                            AxisTemplateManager.SetGridAxis(this.YChannelID, this.ManualYAxis);
                        }
                    }

                    // Rebuilds captions, axes and tables for the loaded channels; accumulated data
                    // is discarded.
                    this.UpdateGridAxisValues();
                }
                finally { tw.Close(); }
            }
        }

        private void ValidationCallBack(Object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            // Throws on the first validation event, which aborts the reading loop in SaveTemplate
            // or LoadTemplate.
            throw new System.InvalidOperationException("Validation Error.");
        }

        #endregion TEMPLATES
    }
}
