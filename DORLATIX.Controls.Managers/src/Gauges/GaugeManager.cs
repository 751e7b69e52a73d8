/*
 * Binds the gauges of one gauge container to channels. It keeps four parallel lists (gauge,
 * channel, latest sample, unit) indexed alike, grows and shrinks them from the container's add and
 * remove events, and copies per-gauge settings when a gauge is replaced or duplicated. A
 * right-click picks the gauge under the pointer and opens a popup built from the channel context
 * menu plus None, Properties and, in edit mode, Delete; the chosen item then sets the channel or
 * calls CustomizeGauge. ChannelManager availability events activate or rewire gauge channels under
 * the lease taken in the constructor and released in Dispose. A worker thread can sweep the
 * needles to each gauge's minimum, maximum and back, pacing itself with showCycleEvent and the
 * static SmoothingUpdateSpeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGauges.Core.Base;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Core.Primitive;
using DevExpress.XtraGauges.Core.State;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Diagnostics;
using DORLATIX.Devices.DynoRT;
using DORLATIX.Suite;
using DORLATIX.Utils;

namespace DORLATIX.Controls.Managers.Gauges
{
    #pragma warning disable 612, 618

    public partial class GaugeManager : IDisposable
    {
        /// <summary>
        /// Preset values for SmoothingUpdateSpeed, which defaults to UPDATE_SPEED_INSTANT (1);
        /// DoGaugeNeedleshow sets it to 10 for the sweep and restores the previous value
        /// afterwards.
        /// </summary>
        public static readonly int UPDATE_SPEED_INSTANT = 1;
        public static readonly int UPDATE_SPEED_FAST = 5;
        public static readonly int UPDATE_SPEED_MEDIUM = 8;
        public static readonly int UPDATE_SPEED_SLOW = 12;
        public static readonly int UPDATE_SPEED_VERY_SLOW = 20;

        /// <summary>
        /// Set at the end of Dispose(bool), so a second Dispose call skips the unsubscribe and
        /// release steps.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Static, so every GaugeManager instance shares this smoothing setting, and a needle show
        /// in one manager changes it for all of them until it is restored.
        /// </summary>
        public static int SmoothingUpdateSpeed { get; set; } = UPDATE_SPEED_INSTANT;
        public static float DigitalUpdateRate { get; set; }

        /// <summary>
        /// Owner of the popup menu and of every bar item created in PopulateContextMenu; Dispose
        /// disposes it after the menu.
        /// </summary>
        private BarManager BarManagerGauges = new BarManager();
        public PopupMenu PopupMenuChannels = new PopupMenu();

        private CustomDevExGaugeContainer GaugeContainer;
        /// <summary>
        /// Gauges, GaugeChannels, GaugeSamples and GaugeUnits are parallel lists: index i in each
        /// refers to the same gauge. Every add, remove or replace must therefore touch all four at
        /// the same index, as OnAfterGaugeAdded and OnBeforeGaugeRemoved do.
        /// </summary>
        private List<BaseGauge> Gauges = new List<BaseGauge>();
        private List<ChannelID> GaugeChannels = new List<ChannelID>();
        private List<Sample> GaugeSamples = new List<Sample>();
        private System.Windows.Forms.Timer LiveUpdateTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// ClickedGauge and ClickedGaugeIdx are set by a right-click in MouseUp, and the index is
        /// also set by a double-click. ClickedGaugeIdx stays -1 until then, and the menu handlers
        /// index the parallel lists with it.
        /// </summary>
        private BaseGauge ClickedGauge = null;
        private int ClickedGaugeIdx = -1;
        public bool active = false;
        /// <summary>
        /// Lease under which gauge channels are activated and deactivated. ReleaseLease replaces it
        /// with an empty Guid, which other handlers test before deactivating.
        /// </summary>
        private Guid LeaseID;

        /// <summary>
        /// OnGaugeClicked compares a gauge's channel against these. A click moves a marker only
        /// when the channel has this source type and one of the two channel numbers.
        /// </summary>
        private SourceTypeID lastLoadControlSource = SourceTypeID.None;
        private uint lastLoadControlChan1 = 0;
        private uint lastLoadControlChan2 = 0;
        private double lastLoadControlValue1 = 0;
        private double lastLoadControlValue2 = 0;

        /// <summary>
        /// Static, so the edited flag is shared across instances; menu actions set it to true, and
        /// MouseUp overwrites it with the container's own flag.
        /// </summary>
        private static bool templateEdited = false;

        private List<UnitID> GaugeUnits = new List<UnitID>();

        private double torqueIncDec = 1.0;
        private double rpmIncDec = 10;
        private double speedIncDec = 1;
        private double accelIncDec = 0.1;
        private double brakeIncDec = 0.1;

        /// <summary>
        /// Volatile because the needle show thread reads and clears it in its finally block while
        /// the invoked delegates also write it.
        /// </summary>
        private volatile bool isDoingShow = false;
        /// <summary>
        /// The needle show waits on this between phases, with each wait bounded to 5 seconds; the
        /// phase delegates call Reset right after retargeting the gauges.
        /// </summary>
        private AutoResetEvent showCycleEvent = new AutoResetEvent(false);

        // Smooth animation support
        private Dictionary<BaseGauge, GaugeAnimationState> GaugeAnimationStates =
            new Dictionary<BaseGauge, GaugeAnimationState>();
        private bool allAnimationsAtTarget = true;
        /// <summary>
        /// Started once in the constructor.
        /// </summary>
        private Stopwatch animationStopwatch;

        // Brush object cache to reduce allocations
        private Dictionary<Color, SolidBrushObject> brushObjectCache =
            new Dictionary<Color, SolidBrushObject>();

        /// <summary>
        /// Converts between frames per second and the timer interval in whole milliseconds, so
        /// values are truncated. The constructor's 1000 / 30 gives a 33 ms interval, and reading
        /// FPS back gives 1000 / 33 = 30. A set value must lie from 1 to 1000: 0 divides by zero,
        /// and anything above 1000 yields a 0 ms interval, which a Forms timer rejects.
        /// </summary>
        public int FPS
        {
            get { return 1000 / LiveUpdateTimer.Interval; }
            set { LiveUpdateTimer.Interval = 1000 / value; }
        }

        /// <summary>
        /// Created lazily on the first PopulateContextMenu call and reused for every later menu.
        /// </summary>
        private ChannelContextMenu channelContextMenu;

        /// <summary>
        /// Takes the channel lease first, starts the 30 Hz refresh timer, and subscribes to the
        /// container's gauge events and to the static ChannelManager and UnitsManager events. The
        /// static subscriptions keep this instance reachable until Dispose removes them.
        /// </summary>
        public GaugeManager(CustomDevExGaugeContainer gaugeContainer)
        {
            LeaseID = ChannelManager.CreateLease(true);

            GaugeContainer = gaugeContainer;

            PopupMenuChannels.Manager = BarManagerGauges;

            animationStopwatch = Stopwatch.StartNew();
            LiveUpdateTimer.Enabled = true;
            LiveUpdateTimer.Interval = 1000 / 30;
            LiveUpdateTimer.Tick += LiveUpdateTimer_Tick;

            GaugeContainer.MouseUp += MouseUp;
            GaugeContainer.OnAfterGaugeAdded += OnAfterGaugeAdded;
            GaugeContainer.OnBeforeGaugeRemoved += OnBeforeGaugeRemoved;
            GaugeContainer.OnGaugeChanged += OnGaugeChanged;
            GaugeContainer.OnGaugeClicked += OnGaugeClicked;
            GaugeContainer.OnGaugeDoubleClicked += OnGaugeDoubleClicked;
            GaugeContainer.OnGaugeCopied += OnGaugeCopied;

            ChannelManager.ChannelListChanged += OnChannelListChanged;
            ChannelManager.AvailableAdded += OnAvailableAdded;
            ChannelManager.AvailableRemoved += OnAvailableRemoved;
            UnitsManager.OnSelectedUnitChanged += OnUnitChanged;
        }

        /// <summary>
        /// Runs the managed cleanup path; it must be called to detach the static ChannelManager and
        /// UnitsManager handlers, or those events keep referencing the manager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        // Implementation of the Pattern
        protected virtual void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource.
            if (!disposed)
            {
                // Detaches every handler the constructor attached, then releases the lease and
                // disposes the timer, the event and the menus.
                if (disposing)
                {
                    // Release managed resources  
                    GaugeContainer.MouseUp -= MouseUp;
                    GaugeContainer.OnAfterGaugeAdded -= OnAfterGaugeAdded;
                    GaugeContainer.OnBeforeGaugeRemoved -= OnBeforeGaugeRemoved;
                    GaugeContainer.OnGaugeChanged -= OnGaugeChanged;
                    GaugeContainer.OnGaugeClicked -= OnGaugeClicked;
                    GaugeContainer.OnGaugeDoubleClicked -= OnGaugeDoubleClicked;
                    GaugeContainer.OnGaugeCopied -= OnGaugeCopied;

                    ChannelManager.ChannelListChanged -= OnChannelListChanged;
                    ChannelManager.AvailableAdded -= OnAvailableAdded;
                    ChannelManager.AvailableRemoved -= OnAvailableRemoved;
                    UnitsManager.OnSelectedUnitChanged -= OnUnitChanged;

                    // Releasing also clears LeaseID, so any later handler that checks it skips
                    // deactivation.
                    ReleaseLease();
                    LiveUpdateTimer.Dispose();
                    showCycleEvent.Close();
                    PopupMenuChannels.Dispose();
                    BarManagerGauges.Dispose();
                }

                // There are no unmanaged resources to release, but  
                // if we add them, they need to be released here.
            }
            disposed = true;
        }

        /// <summary>
        /// Returns ChannelManager's result for the release, then resets LeaseID to Guid.Empty
        /// whether or not the release succeeded.
        /// </summary>
        private bool ReleaseLease()
        {
            bool status = ChannelManager.ReleaseLease(LeaseID);
            LeaseID = new Guid();
            return status;
        }

        /// <summary>
        /// One SolidBrushObject per Color: the first request creates and stores it, and later
        /// requests return that same instance. Keys use Color equality, which also compares names,
        /// so Color.Red and Color.FromArgb(255, 0, 0) get separate entries.
        /// </summary>
        private SolidBrushObject GetOrCreateBrush(Color color)
        {
            if (!brushObjectCache.TryGetValue(color, out var brush))
            {
                brush = new SolidBrushObject(color);
                brushObjectCache.Add(color, brush);
            }
            return brush;
        }

        /// <summary>
        /// Runs a needle sweep on a new named thread. It targets each non-digital gauge's minimum,
        /// waits, targets the maximum, waits, targets the minimum again, waits, pauses one second,
        /// and then restores the smoothing speed. Each gauge step runs inside
        /// Antifreeze.Invoke_Blocking and only while control c is neither disposing nor disposed.
        /// Each wait ends when showCycleEvent is signalled or after 5 seconds.
        /// </summary>
        public void DoGaugeNeedleshow(Control c)
        {
            new Thread(() => {
                try {
                    // shouldCancel is set true and then back to false inside the gauge loop, so it
                    // ends true only when the first invoke runs with an empty Gauges list; then
                    // the three phases are skipped and only the speed is restored. If c is already
                    // disposed, the invokes are skipped but the waits still run, for up to 16
                    // seconds.
                    bool shouldCancel = false;
                    int startMillis = 7;
                    if (!c.Disposing && !c.IsDisposed)
                    {
                        Antifreeze.Invoke_Blocking(new MethodInvoker(() => {
                            startMillis = GaugeManager.SmoothingUpdateSpeed;
                            // startMillis keeps the previous speed for the final restore, while
                            // the sweep runs at 10.
                            GaugeManager.SmoothingUpdateSpeed = 10;
                            shouldCancel = true;
                            foreach (BaseGauge g in Gauges)
                            {
                                if (!(g is DigitalGauge)) // skip digital gauges since they don't look right
                                {
                                    SetGaugeAnimationTarget(g, GetGaugeMin(g));
                                }

                                // Both flags change only when at least one gauge exists, digital
                                // gauges included, even though those get no target.
                                isDoingShow = true;
                                shouldCancel = false;
                            }
                        }));
                    }
                    if (!shouldCancel)
                    {
                        showCycleEvent.WaitOne(5000);

                        if (!c.Disposing && !c.IsDisposed)
                        {
                            Antifreeze.Invoke_Blocking(new MethodInvoker(() => {
                                foreach (BaseGauge g in Gauges)
                                {
                                    if (!(g is DigitalGauge)) // skip digital gauges since they don't look right
                                    {
                                        SetGaugeAnimationTarget(g, GetGaugeMax(g));
                                    }
                                }
                                // Clears any signal raised before this point, so the following
                                // WaitOne returns only on a later Set or on timeout.
                                showCycleEvent.Reset();
                            }));
                        }

                        showCycleEvent.WaitOne(5000);

                        if (!c.Disposing && !c.IsDisposed)
                        {
                            Antifreeze.Invoke_Blocking(new MethodInvoker(() => {
                                foreach (BaseGauge g in Gauges)
                                {
                                    if (!(g is DigitalGauge)) // skip digital gauges since they don't look right
                                    {
                                        SetGaugeAnimationTarget(g, GetGaugeMin(g));
                                    }
                                }
                                showCycleEvent.Reset();
                            }));
                        }

                        showCycleEvent.WaitOne(5000);
                        // Extra pause after the final wait, before the smoothing speed is
                        // restored.
                        Thread.Sleep(1000);
                    }
                    if (!c.Disposing && !c.IsDisposed)
                    {
                        Antifreeze.Invoke_Blocking(new MethodInvoker(() => {
                            isDoingShow = false;
                            GaugeManager.SmoothingUpdateSpeed = startMillis;
                        }));
                    }
                } catch (ObjectDisposedException ex) {
                    // ObjectDisposedException is logged as a warning and any other exception as an
                    // error; both end the show early.
                    Logger.Warning(ex.Message, Logger.GetString(ex));
                } catch (Exception ex) {
                    Logger.Error(ex.Message, Logger.GetString(ex));
                } finally {
                    // Reached with isDoingShow still true when an exception, or a disposed control
                    // at the last step, skipped the normal reset; clearing it here keeps the flag
                    // from staying set after the thread exits.
                    if (isDoingShow) {
                        isDoingShow = false;
                        Logger.Warning("Warning: Show threw an exception and didn't reset its state to not showing.", "");
                    }
                }
            }) { Name = "Gauge Needleshow Thread" }.Start();
        }

#region Scale Helpers
        // Gets the gauge range's max value
        private double GetGaugeMax(BaseGauge g)
        {
            // Circular and linear gauges read their first scale, so they need at least one scale.
            // A digital gauge's maximum is the largest number its digits hold: DigitCount 4 gives
            // 10^4 - 1 = 9999. State indicators give 1, and any other type gives 0.
            double result = 0;
            if (g is CircularGauge)
            {
                result = (g as CircularGauge).Scales[0].MaxValue;
            }
            else if (g is LinearGauge)
            {
                result = (g as LinearGauge).Scales[0].MaxValue;
            }
            else if (g is DigitalGauge)
            {
                result = Math.Pow(10, (g as DigitalGauge).DigitCount) - 1;
            }
            else if (g is StateIndicatorGauge)
            {
                result = 1;
            }
            return result;
        }

        // Gets the gauge range's min value
        private double GetGaugeMin(BaseGauge g)
        {
            // For a digital gauge, DigitCount 4 gives -(10^3 - 1) = -999, one digit fewer than the
            // maximum. State indicators and unknown types give 0.
            double result = 0;
            if (g is CircularGauge)
            {
                result = (g as CircularGauge).Scales[0].MinValue;
            }
            else if (g is LinearGauge)
            {
                result = (g as LinearGauge).Scales[0].MinValue;
            }
            else if (g is DigitalGauge)
            {
                result = -(Math.Pow(10, (g as DigitalGauge).DigitCount - 1) - 1);
            }
            else if (g is StateIndicatorGauge)
            {
                result = 0;
            }
            return result;
        }

        // Gets the gauge range's size
        private double GetGaugeRange(BaseGauge g)
        {
            // The span is order-independent: for a 4-digit gauge it is 9999 - (-999) = 10998, and
            // it stays non-negative even if a scale's min exceeds its max.
            return Math.Max(GetGaugeMin(g), GetGaugeMax(g)) - Math.Min(GetGaugeMin(g), GetGaugeMax(g));
        }
#endregion

        /// <summary>
        /// Rebuilds the popup for the gauge at ClickedGaugeIdx, so that index must be valid. The
        /// channel context menu fills its analog entries first. Then come None (checked when the
        /// gauge has no channel), Properties starting a new group, and Delete only in edit mode.
        /// The finally block ends the update even if population throws.
        /// </summary>
        private void PopulateContextMenu(bool editMode)
        {
            if (channelContextMenu == null) {
                channelContextMenu = new ChannelContextMenu(PopupMenuChannels);
                channelContextMenu.ChannelSelected += ChannelContextMenu_ChannelSelected;
            }
            // Block the external events when repopulating to prevent unnecessary updates
            PopupMenuChannels.BeginUpdate();
            try {
                ChannelID currentID = GaugeChannels[ClickedGaugeIdx];
                channelContextMenu.Populate(ChannelMode.Analog, currentID);

                // The None item carries no Tag, so MenuItemClick passes null as the channel for
                // it.
                BarCheckItem noneMenuItem = new BarCheckItem(BarManagerGauges, currentID == null);
                noneMenuItem.Caption = DORLATIX.Localization.Extensions.Localize("None", true);
                noneMenuItem.ItemClick += MenuItemClick;
                PopupMenuChannels.ItemLinks.Add(noneMenuItem);

                BarButtonItem propertiesMenuItem = new BarButtonItem(BarManagerGauges, DORLATIX.Localization.Extensions.Localize("Properties", true));
                propertiesMenuItem.ItemClick += MenuItemClick;
                PopupMenuChannels.ItemLinks.Add(propertiesMenuItem).BeginGroup = true;
                if (editMode) {
                    BarButtonItem deleteMenuItem = new BarButtonItem(BarManagerGauges, DORLATIX.Localization.Extensions.Localize("Delete", true));
                    deleteMenuItem.ItemClick += MenuItemClick;
                    PopupMenuChannels.ItemLinks.Add(deleteMenuItem);
                }
            } finally {
                PopupMenuChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Assigns the chosen channel to the gauge last clicked and marks the template as edited.
        /// </summary>
        private void ChannelContextMenu_ChannelSelected(object sender, ChannelSelectedEventArgs e)
        {
            templateEdited = true;
            SetGaugeChannelID(ClickedGaugeIdx, e.SelectedID);
        }

        /// <summary>
        /// Clears ClickedGauge on every mouse-up. A right-click hit-tests the container, walks from
        /// the hit element to its gauge model and, when the owner is a BaseGauge, records it and
        /// its index. With limitedOptions set, only digital gauges get a menu; other buttons close
        /// an open popup.
        /// </summary>
        private void MouseUp(object sender, MouseEventArgs e)
        {
            ClickedGauge = null;
            if (e.Button == MouseButtons.Right) {
                BasePrimitiveHitInfo hitInfo = (GaugeContainer as DevExpress.XtraGauges.Base.IGaugeContainer).CalcHitInfo(e.Location);

                if (hitInfo.Element != null) {
                    BaseGaugeModel targetModel = BaseGaugeModel.Find(hitInfo.Element);

                    if (targetModel != null) {
                        if (targetModel.Owner is BaseGauge) {
                            ClickedGauge = targetModel.Owner as BaseGauge;
                            // The loop has no break, so the last match wins; ClickedGaugeIdx is
                            // written only on a match and otherwise keeps its previous value.
                            for(int i = 0; i < Gauges.Count; ++i) {
                                if (Gauges[i] == ClickedGauge) {
                                    ClickedGaugeIdx = i;
                                }
                            }
                        }
                    }
                }
                if (ClickedGauge != null) {

                    if (!GaugeContainer.limitedOptions) {
                        PopulateContextMenu(GaugeContainer.EditMode);
                        PopupMenuChannels.ShowPopup(Control.MousePosition);
                    } else {
                        if (ClickedGauge is DigitalGauge) {
                            PopulateContextMenu(GaugeContainer.EditMode);
                            PopupMenuChannels.ShowPopup(Control.MousePosition);
                        }
                    }
                }
            } else {
                if (PopupMenuChannels.Visible) {
                    PopupMenuChannels.HidePopup();
                }
            }
            // Runs for every mouse-up and replaces the shared static flag with the container's
            // flag.
            templateEdited = GaugeContainer.templateEdited;
        }

        /// <summary>
        /// Appends the gauge with empty channel, sample and unit slots, keeping the four parallel
        /// lists the same length.
        /// </summary>
        private void OnAfterGaugeAdded(BaseGauge gauge)
        {
            Gauges.Add(gauge);
            GaugeChannels.Add(null);
            GaugeSamples.Add(null);
            GaugeUnits.Add(null);
        }

        /// <summary>
        /// Finds the gauge by reference and, if it is present, removes its slot from all four
        /// lists. Its channel is first deactivated under the lease, unless the lease is released or
        /// no channel is set. An unknown gauge leaves everything unchanged.
        /// </summary>
        private void OnBeforeGaugeRemoved(BaseGauge gauge)
        {
            int idx = -1;
            for(int i = 0;i < Gauges.Count; ++i) {
                if (Gauges[i] == gauge) {
                    idx = i;
                    break;
                }
            }
            if (idx >= 0) {
                if (LeaseID != new Guid() && GaugeChannels[idx] != null) {
                    ChannelManager.Deactivate(LeaseID, GaugeChannels[idx]);
                }
                GaugeChannels.RemoveAt(idx);
                Gauges.RemoveAt(idx);
                GaugeSamples.RemoveAt(idx);
                GaugeUnits.RemoveAt(idx);
            }
        }

        /// <summary>
        /// Returns 0 unless the gauge's channel has lastLoadControlSource as source and matches one
        /// of the two stored channels. It returns 1 for lastLoadControlChan1 and 2 for
        /// lastLoadControlChan2. On a match, the clicked value goes through RoundToNearestIncDec
        /// for that channel, is set as the gauge marker, and is written back through clickedValue.
        /// </summary>
        private int OnGaugeClicked(BaseGauge gauge, ref double clickedValue)
        {
            int result = 0;
            int i = 0, gaugeIdx = 0;
            for (i = 0;i < Gauges.Count; ++i) {
                if (Gauges[i] == gauge) {
                    gaugeIdx = i;
                    break;
                }
            }
            if (GaugeChannels[gaugeIdx] != null) {
                if (GaugeChannels[gaugeIdx].SourceType == lastLoadControlSource) {
                    if (GaugeChannels[gaugeIdx].SourceChannel == lastLoadControlChan1) {
                        // The value is narrowed to float before rounding, so the written-back
                        // clickedValue carries float precision.
                        float? val = (float)clickedValue;
                        val = (float)RoundToNearestIncDec(lastLoadControlChan1, val.Value);

                        SetMarkerValue(gauge, val);
                        clickedValue = val.Value;
                        result = 1;
                    } else if (GaugeChannels[gaugeIdx].SourceChannel == lastLoadControlChan2) {
                        float? val = (float)clickedValue;
                        val = (float)RoundToNearestIncDec(lastLoadControlChan2, val.Value);

                        SetMarkerValue(gauge, val);
                        clickedValue = val.Value;
                        result = 2;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Records the double-clicked gauge's index in ClickedGaugeIdx, then passes that gauge to
        /// CustomizeGauge.
        /// </summary>
        private void OnGaugeDoubleClicked(BaseGauge gauge)
        {
            for (int i = 0; i < Gauges.Count; ++i) {
                if (Gauges[i] == gauge) {
                    ClickedGaugeIdx = i;
                }
            }
            CustomizeGauge(Gauges[ClickedGaugeIdx]);
        }

        /// <summary>
        /// Puts the replacement into the old gauge's slot, so its channel, sample and unit entries
        /// carry over. It then copies settings chosen by the old gauge's type between BeginUpdate
        /// and EndUpdate. Circular: titles, scale bounds, caution and danger starts, tick count and
        /// precision. Linear: titles, bounds, three ranges, four colors and tick count. Digital:
        /// scale minimum, precision, digits, colors, ranges and titles. State indicator: title 1,
        /// scale minimum and ranges.
        /// </summary>
        private void OnGaugeChanged(BaseGauge oldGauge, BaseGauge newGauge)
        {
            for (int i = 0; i < Gauges.Count; ++i) {
                if (Gauges[i] == oldGauge) {
                    Gauges[i] = newGauge;

                    newGauge.BeginUpdate();

                    // copy old gauge settings/state
                    if (oldGauge is CircularGauge) {
                        SetTitle1(newGauge, GetTitle1(oldGauge));
                        SetTitle2(newGauge, GetTitle2(oldGauge));
                        SetScaleMin(newGauge, GetScaleMin(oldGauge));
                        SetScaleMax(newGauge, GetScaleMax(oldGauge));
                        SetCautionRange(newGauge, GetCautionRangeStart(oldGauge));
                        SetDangerRange(newGauge, GetDangerRangeStart(oldGauge));
                        SetTickCount(newGauge, GetTickCount(oldGauge));
                        SetTickPrecision(newGauge, GetTickPrecision(oldGauge));
                    } else if (oldGauge is LinearGauge) {
                        SetTitle1(newGauge, GetTitle1(oldGauge));
                        SetTitle2(newGauge, GetTitle2(oldGauge));
                        SetScaleMin(newGauge, GetScaleMin(oldGauge));
                        SetScaleMax(newGauge, GetScaleMax(oldGauge));
                        SetRange1(newGauge, GetRange1(oldGauge));
                        SetRange2(newGauge, GetRange2(oldGauge));
                        SetRange3(newGauge, GetRange3(oldGauge));
                        SetColor1(newGauge, GetColor1(oldGauge));
                        SetColor2(newGauge, GetColor2(oldGauge));
                        SetColor3(newGauge, GetColor3(oldGauge));
                        SetColor4(newGauge, GetColor4(oldGauge));
                        SetTickCount(newGauge, GetTickCount(oldGauge));
                    } else if (oldGauge is DigitalGauge) {
                        SetScaleMin(newGauge, GetScaleMin(oldGauge));
                        SetPrecision(newGauge, GetPrecision(oldGauge));
                        SetDigits(newGauge, GetDigits(oldGauge));
                        SetColor1(newGauge, GetColor1(oldGauge));
                        SetColor2(newGauge, GetColor2(oldGauge));
                        SetColor3(newGauge, GetColor3(oldGauge));
                        SetColor4(newGauge, GetColor4(oldGauge));
                        SetRange1(newGauge, GetRange1(oldGauge));
                        SetRange2(newGauge, GetRange2(oldGauge));
                        SetRange3(newGauge, GetRange3(oldGauge));
                        SetTitle1(newGauge, GetTitle1(oldGauge));
                        SetTitle2(newGauge, GetTitle2(oldGauge));
                    } else if (oldGauge is StateIndicatorGauge) {
                        SetTitle1(newGauge, GetTitle1(oldGauge));
                        SetScaleMin(newGauge, GetScaleMin(oldGauge));
                        SetRange1(newGauge, GetRange1(oldGauge));
                        SetRange2(newGauge, GetRange2(oldGauge));
                        SetRange3(newGauge, GetRange3(oldGauge));
                    }

                    newGauge.EndUpdate();
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike OnGaugeChanged, both gauges stay in the list. The copy gets the original's
        /// channel when both are found and the original has one. The type-specific settings are
        /// then copied without titles and without a BeginUpdate/EndUpdate bracket, and linear
        /// copies also take the tick precision.
        /// </summary>
        private void OnGaugeCopied(BaseGauge oldGauge, BaseGauge newGauge)
        {
            var iOld = Gauges.IndexOf(oldGauge);
            var iNew = Gauges.IndexOf(newGauge);

            if (iOld != -1 && iNew != -1 && TryGetGaugeChannelID(iOld, out var id)) {
                SetGaugeChannelID(iNew, id);
            }

            // copy old gauge settings/state
            if (oldGauge is CircularGauge) {
                SetScaleMin(newGauge, GetScaleMin(oldGauge));
                SetScaleMax(newGauge, GetScaleMax(oldGauge));
                SetCautionRange(newGauge, GetCautionRangeStart(oldGauge));
                SetDangerRange(newGauge, GetDangerRangeStart(oldGauge));
                SetTickCount(newGauge, GetTickCount(oldGauge));
                SetTickPrecision(newGauge, GetTickPrecision(oldGauge));
            } else if (oldGauge is LinearGauge) {
                SetScaleMin(newGauge, GetScaleMin(oldGauge));
                SetScaleMax(newGauge, GetScaleMax(oldGauge));
                SetRange1(newGauge, GetRange1(oldGauge));
                SetRange2(newGauge, GetRange2(oldGauge));
                SetRange3(newGauge, GetRange3(oldGauge));
                SetColor1(newGauge, GetColor1(oldGauge));
                SetColor2(newGauge, GetColor2(oldGauge));
                SetColor3(newGauge, GetColor3(oldGauge));
                SetColor4(newGauge, GetColor4(oldGauge));
                SetTickCount(newGauge, GetTickCount(oldGauge));
                SetTickPrecision(newGauge, GetTickPrecision(oldGauge));
            } else if (oldGauge is DigitalGauge) {
                SetScaleMin(newGauge, GetScaleMin(oldGauge));
                SetPrecision(newGauge, GetPrecision(oldGauge));
                SetDigits(newGauge, GetDigits(oldGauge));
                SetColor1(newGauge, GetColor1(oldGauge));
                SetColor2(newGauge, GetColor2(oldGauge));
                SetColor3(newGauge, GetColor3(oldGauge));
                SetColor4(newGauge, GetColor4(oldGauge));
                SetRange1(newGauge, GetRange1(oldGauge));
                SetRange2(newGauge, GetRange2(oldGauge));
                SetRange3(newGauge, GetRange3(oldGauge));
            } else if (oldGauge is StateIndicatorGauge) {
                SetScaleMin(newGauge, GetScaleMin(oldGauge));
                SetRange1(newGauge, GetRange1(oldGauge));
                SetRange2(newGauge, GetRange2(oldGauge));
                SetRange3(newGauge, GetRange3(oldGauge));
            }
        }

        /// <summary>
        /// Dispatches on the item's localized caption: Properties calls CustomizeGauge, Delete
        /// hands the gauge to the container's checkForDeleteGauge, and the remaining item wired
        /// here, None, sets the channel from its Tag. Any click marks the template as edited.
        /// </summary>
        private void MenuItemClick(System.Object sender, ItemClickEventArgs e)
        {
            templateEdited = true;
            if (e.Item.Caption == DORLATIX.Localization.Extensions.Localize("Properties", true)) {
                CustomizeGauge(Gauges[ClickedGaugeIdx]);
            } else if (e.Item.Caption == DORLATIX.Localization.Extensions.Localize("Delete", true)) {
                GaugeContainer.checkForDeleteGauge(Gauges[ClickedGaugeIdx]);
            } else {
                SetGaugeChannelID(ClickedGaugeIdx, e.Item.Tag as ChannelID);
            }
        }

        /// <summary>
        /// Runs its work through Antifreeze.AutoBeginInvoke_Async in two passes. First, for each
        /// added CAN channel, every gauge channel with CAN source and the same SourceChannel is
        /// deactivated and given the added channel's SourceIndex. Second, every gauge channel equal
        /// (==) to an added ID is activated under the lease. For example, a gauge on CAN channel 12
        /// with index 3 sees channel 12 arrive with index 5: it is deactivated as index 3, moved to
        /// 5, and activated if it then equals the added ID.
        /// </summary>
        private void OnAvailableAdded(object sender, ChannelsEventArgs e)
        {
            Antifreeze.AutoBeginInvoke_Async(new MethodInvoker(() => {
                byte curGasPID = 255;
                foreach(ChannelID id in e.IDs) {
                    if (id.SourceType == SourceTypeID.CAN) {
                        curGasPID = id.SourceIndex;
                        for (int i = 0;i < GaugeChannels.Count; ++i) {
                            if (GaugeChannels[i] != null && GaugeChannels[i].SourceType == SourceTypeID.CAN && GaugeChannels[i].SourceChannel == id.SourceChannel) {
                                try {
                                    if (LeaseID != new Guid()) {
                                        // Deactivation comes before SourceIndex is overwritten, so
                                        // it is called with the channel's previous index; an
                                        // ArgumentException is only logged and the index is still
                                        // updated.
                                        ChannelManager.Deactivate(LeaseID, GaugeChannels[i]);
                                    }
                                } catch (ArgumentException ex) {
                                    Logger.Warning(ex.Message, Logger.GetString(ex));
                                }
                                // The ChannelID object in the list is changed in place, so every
                                // holder of the same reference sees the new index.
                                GaugeChannels[i].SourceIndex = curGasPID;
                            }
                        }
                    }
                }
                foreach (ChannelID id in e.IDs) {
                    for (int i = 0; i < GaugeChannels.Count; ++i) {
                        if (GaugeChannels[i] == id) {
                            try {
                                // ArgumentException is logged as a warning, so one failing channel
                                // does not stop the remaining activations.
                                ChannelManager.Activate(LeaseID, GaugeChannels[i]);
                            } catch (ArgumentException ex) {
                                Logger.Warning(ex.Message, Logger.GetString(ex));
                            }
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Clears the stored sample for each gauge whose channel equals a removed ID, through the
        /// same async invoke. The channel assignment itself is kept, so OnAvailableAdded can
        /// activate it again when that channel is added back.
        /// </summary>
        private void OnAvailableRemoved(object sender, ChannelsEventArgs e)
        {
            Antifreeze.AutoBeginInvoke_Async(new MethodInvoker(() => {
                foreach (ChannelID id in e.IDs) {
                    for (int i = 0; i < GaugeChannels.Count; ++i) {
                        if (GaugeChannels[i] == id) {
                            this.GaugeSamples[i] = null;
                        }
                    }
                }
            }));
        }

    }
}
