/*
 * Hosts a set of owner-drawn gauges on one panel, feeds them live channel values, and lets the
 * user lay them out in an edit mode. A timer tick reads the newest or time-delayed sample for each
 * gauge's channel through a lease from ChannelManager and assigns it to the gauge. Gauges report
 * changes through RequestInvalidate, and BeginUpdate/EndUpdate merge those reports into one
 * invalidation before OnPaint draws them over a cached background bitmap. Mouse and key handlers
 * hit-test with CalcHitInfo, then move, resize, snap, add, delete or reorder entries of the shared
 * Gauges list, whose order is the drawing order. Layouts are saved to and loaded from XML
 * templates that store bounds as fractions of the panel size. Load-control events mark set-point
 * indicators on matching gauges, and clicks on a gauge's range write new set points back.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.DevicePortal;
using DORLATIX.Diagnostics;
using DORLATIX.Suite;
using DORLATIX.Suite.Shared;
using DORLATIX.Utils;
using System.Linq;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using DORLATIX.Localization;
using System.Reflection;
using DORLATIX.Utils.deskmetrics;
using System.Runtime.InteropServices;
using DORLATIX.LoadControl;
using System.Globalization;
using System.Threading.Tasks;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public partial class CLGaugePanel : XtraUserControl
    {
        /// <summary>
        /// Static glyphs shared by every panel; PopulateContextMenu attaches them to the "Add ...
        /// Gauge" items so each menu entry shows the kind of gauge it creates.
        /// </summary>
        private static readonly Image circularGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.circ_gauge_16;
        private static readonly Image halfCircularGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.half_circ_gauge_16;
        private static readonly Image ledGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.led_gauge_16;
        private static readonly Image linearGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.vert_gauge_16;
        private static readonly Image graphGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.graph_gauge_icon_16x16;
        private static readonly Image digitalGaugeIcon = DORLATIX.Controls.Gauges.Properties.Resources.digi_gauge_16;
        private static readonly Image editModeIcon = DORLATIX.Controls.Gauges.Properties.Resources.editModeIcon24x24;

        /// <summary>
        /// The tile is drawn repeatedly across the whole control when the background buffer is
        /// built, and the badge bitmap's aspect ratio decides the width of the badge drawn in the
        /// bottom-left corner.
        /// </summary>
        [ThreadStatic] private static readonly Bitmap gateBmp = DORLATIX.Controls.Gauges.Properties.Resources.metal_gate_single_tile_11x10;
        [ThreadStatic] private static readonly Bitmap brirolioBadgeBitmap = DORLATIX.Controls.Gauges.Properties.Resources.brirolio_badge;

        /// <summary>
        /// Static, so a value set through GaugeSmoothingDelay on one panel applies to every panel.
        /// The tick handler shows the buffered channel value from this far in the past and adds the
        /// same amount to the staleness timeout.
        /// </summary>
        private static TimeSpan _GaugeSmoothingDelay = TimeSpan.FromMilliseconds(150);

        /// <summary>
        /// Win32 call that stops drawing for the given window handle; passing IntPtr.Zero releases
        /// the lock again.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        /// <summary>
        /// Filled once by the static constructor from a font file in the application data folder.
        /// It is set to null when that setup fails, and GetEmebeddedFont then falls back to a
        /// generic family.
        /// </summary>
        private static PrivateFontCollection fontCollection = new PrivateFontCollection();

        /// <summary>
        /// When false, OnPaint skips the whole warning overlay (E-STOP, NO ATMO, DYNO ERROR), even
        /// during a needle sweep or while the warning flags are set.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowErrorDrawing { get; set; } = true;

        /// <summary>
        /// When true, the metal panel starts 20 px lower and is drawn with its top dip. The
        /// background is cached, so a change here only shows once the buffer is rebuilt after a
        /// size change.
        /// </summary>
        [DefaultValue(true)]
        public bool DoTopDip { get; set; } = true;

        /// <summary>
        /// When false, the four indicator gauges stay in Gauges and keep getting values on each
        /// tick, but OnPaint skips drawing them.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowIndicatorGauges { get; set; } = true;

        /// <summary>
        /// Backing fields for the status flags below. Each setter invalidates the control only when
        /// the value actually changes, so repeated writes of the same state cause no repaint.
        /// </summary>
        bool _LinxActive = false;
        private bool _EBrakeOn = false;
        private bool _AtmoWarningActive = false;
        private bool _DynoErrorActive = false;
        private bool _DynoUrgenErrorActive = false;
        /// <summary>
        /// GaugePreferences holds the user's saved per-channel gauge settings, and
        /// _DefaultGaugePreferences holds settings seeded from an embedded database. Either stays
        /// null when the constructor fails to open it, and every user checks for null first.
        /// </summary>
        private readonly GaugePreferencesStore GaugePreferences;
        private readonly GaugePreferencesStore _DefaultGaugePreferences;

        /// <summary>
        /// Repaints on change, but it is not part of AnyErrorsActive, so OnPaint draws no warning
        /// for it.
        /// </summary>
        public bool LinxActive
        {
            get => _LinxActive;
            set
            {
                if (_LinxActive != value)
                {
                    _LinxActive = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Drives the E-STOP text in the warning overlay and counts toward AnyErrorsActive.
        /// </summary>
        public bool EBrakeOn
        {
            get => _EBrakeOn;
            set
            {
                if (_EBrakeOn != value)
                {
                    _EBrakeOn = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Drives the "NO ATMO CONNECTED" text at the right side of the warning rectangle.
        /// </summary>
        public bool AtmoWarningActive
        {
            get => _AtmoWarningActive;
            set
            {
                if (_AtmoWarningActive != value)
                {
                    _AtmoWarningActive = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Drives the steady "DYNO ERROR" text at the left side of the warning rectangle.
        /// </summary>
        public bool DynoErrorActive
        {
            get => _DynoErrorActive;
            set
            {
                if (_DynoErrorActive != value)
                {
                    _DynoErrorActive = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Like DynoErrorActive, but OnPaint makes the DYNO ERROR text blink by dimming it on odd
        /// UTC seconds.
        /// </summary>
        public bool DynoUrgentErrorActive
        {
            get => _DynoUrgenErrorActive;
            set
            {
                if (_DynoUrgenErrorActive != value)
                {
                    _DynoUrgenErrorActive = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Four fixed status LEDs created once in the constructor and reused for the life of the
        /// panel. ClearGauges takes them out of Gauges without disposing them; only the Disposed
        /// handler disposes them.
        /// </summary>
        private CLGauge[] IndicatorGauges = new CLGauge[4];
        /// <summary>
        /// Lease from ChannelManager.CreateLease; every Activate and Deactivate call for a gauge
        /// channel goes through it, and it is released in the Disposed handler.
        /// </summary>
        private Guid gaugeLease = Guid.Empty;

        /// <summary>
        /// True when any of the four warning flags is set. The tick handler then invalidates the
        /// warning rectangle on every tick, and OnPaint redraws that area and the overlay.
        /// </summary>
        private bool AnyErrorsActive => AtmoWarningActive || DynoErrorActive || DynoUrgentErrorActive || EBrakeOn;

        public event EventHandler ChannelSelected;
        public event EventHandler RequestShowGaugePreferences;
        public event EventHandler EditModeChanged;
        /// <summary>
        /// Length of a full needle sweep; BeginNeedleSweep replaces the 2 s default.
        /// </summary>
        private TimeSpan NeedleSweepDuration { get; set; } = TimeSpan.FromMilliseconds(2000);

        [DefaultValue(false)]
        public bool DoubleRenderer
        {
            // Reports whether the second timer runs. Both timers call timerGaugeUpdates_Tick, so
            // with both enabled the update pass runs on each tick of either timer.
            get
            {
                return timerGaugeUpdates2.Enabled;
            }
            set
            {
                timerGaugeUpdates2.Enabled = false;
            }
        }

        /// <summary>
        /// Reads and writes the static field, so the value is shared by every panel instance.
        /// </summary>
        public TimeSpan GaugeSmoothingDelay
        {
            get => _GaugeSmoothingDelay;
            set => _GaugeSmoothingDelay = value;
        }

        /// <summary>
        /// Time of the last update pass. The tick handler compares against it only when FPS is
        /// below 45.
        /// </summary>
        DateTime lastGaugeUpdateTime = DateTime.MinValue;
        /// <summary>
        /// Order is drawing order: later entries are painted over earlier ones, and CalcHitInfo
        /// lets later entries win a hit, so the last entry is the topmost gauge.
        /// </summary>
        public List<CLGauge> Gauges { get; private set; }

        /// <summary>
        /// Increments the nesting counter. While it is above zero, RequestInvalidate collects gauge
        /// rectangles instead of invalidating at once; each call must be paired with EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            ++updateCounter;
        }

        /// <summary>
        /// When the outermost EndUpdate brings the counter to zero and some gauge asked for a
        /// repaint, the merged rectangle is grown by 5 px on every side, matching the 5 px margin
        /// OnPaint adds around each gauge. Example: a pending region (100,100,50,50) becomes
        /// (95,95,60,60). In edit mode the whole control is invalidated instead.
        /// </summary>
        public void EndUpdate()
        {
            if (--updateCounter == 0 && updateNeeded)
            {
                updateNeeded = false;
                _updateRegion.Inflate(5, 5);
                if (EditMode)
                {
                    // really no clean way to draw only dirty rectangle in edit mode. Dirty rect shifts around too much for single gauge
                    Invalidate();
                }
                else
                {
                    Invalidate(Rectangle.Round(_updateRegion));
                }
                _updateRegion = RectangleF.Empty;
            }
        }

        /// <summary>
        /// Union of the rectangles of every gauge that asked for a repaint since the outermost
        /// BeginUpdate; empty means nothing is pending.
        /// </summary>
        private RectangleF _updateRegion = RectangleF.Empty;

        /// <summary>
        /// Called by gauges when they need redrawing. Outside a BeginUpdate/EndUpdate pair (counter
        /// zero or below) the whole control is invalidated at once.
        /// </summary>
        public void RequestInvalidate(CLGauge gauge)
        {
            if (updateCounter <= 0)
            {
                Invalidate();
                return;
            }

            // The first rectangle is assigned directly because RectangleF.Union with the empty
            // rectangle at (0,0) would stretch the region out to the origin.
            if (_updateRegion.IsEmpty)
            {
                _updateRegion = gauge.Rect;
            }
            else
            {
                _updateRegion = RectangleF.Union(_updateRegion, gauge.Rect);
            }
            updateNeeded = true;
        }

        /// <summary>
        /// updateNeeded marks that at least one request came in during the current batch;
        /// updateCounter is the BeginUpdate nesting depth.
        /// </summary>
        bool updateNeeded = false;
        int updateCounter = 0;

        public FontFamily GaugeFontFamily => FontFamily.GenericMonospace;

        /// <summary>
        /// Default fill for gauge faces, a dark grey.
        /// </summary>
        public Color GaugeBackColor { get; set; } = Color.FromArgb(50, 50, 50);

        public Color GaugeForeColor { get; set; } = Color.White;

        /// <summary>
        /// EditModeChanged is raised before the repaint request, so subscribers see the new mode
        /// first.
        /// </summary>
        public bool EditMode
        {
            get => _EditMode;
            set
            {
                if (value != _EditMode)
                {
                    _EditMode = value;
                    EditModeChanged?.Invoke(this, EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        private bool _EditMode = false;
        /// <summary>
        /// Static target update rate shared by all panels; the tick handler throttles updates with
        /// it.
        /// </summary>
        static int _fps = 100;

        /// <summary>
        /// Deleted gauges kept for undo, newest on top. The 4 is only the initial capacity, not a
        /// limit. Entries are not disposed on delete; ClearGauges disposes whatever is still on the
        /// stack.
        /// </summary>
        private Stack<CLGauge> deletedGauges = new Stack<CLGauge>(4);

        /// <summary>
        /// At 45 or more the tick handler updates gauges on every tick. Below that it waits
        /// 1000/FPS ms between passes; for example, 20 gives a 50 ms gap.
        /// </summary>
        public int FPS
        {
            get => _fps;
            set => _fps = value;
        }

        /// <summary>
        /// Used by CalcLogoRect for its aspect ratio and disposed in the Disposed handler.
        /// </summary>
        private readonly Bitmap logo = DORLATIX.Controls.Gauges.Properties.Resources.new_brirolio_logo;

        /// <summary>
        /// Start times of the last 32 paints. In edit mode OnPaint shows count divided by seconds
        /// since the oldest entry; 32 frames over 0.5 s reads as 64 FPS.
        /// </summary>
        private readonly Ringbuffer<DateTime> frameDrawTimes = new Ringbuffer<DateTime>(32);

        /// <summary>
        /// Runs once per process before the first panel is created. It writes the embedded font to
        /// the application data folder only when the file is missing, then loads it into the shared
        /// collection. A missing folder or any exception leaves the collection null, and the font
        /// is then taken from GetEmebeddedFont's fallback.
        /// </summary>
        static CLGaugePanel()
        {
            // The shared collection outlives individual panels, so it is disposed at process exit
            // rather than in a panel's Disposed handler.
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;
            try
            {
                string LocalAppDir = SuiteInfo.GetAppDataDirectory();
                if (Directory.Exists(LocalAppDir))
                {
                    string FontFile = Path.Combine(LocalAppDir, "HobSn.ttf");
                    if (!File.Exists(FontFile))
                    {
                        File.WriteAllBytes(FontFile, DORLATIX.Controls.Gauges.Properties.Resources.HobSn___);
                    }
                    fontCollection.AddFontFile(FontFile);
                }
                else
                {
                    fontCollection.Dispose();
                    fontCollection = null;
                }
            }
            catch (Exception)
            {
                Logger.Log("Cannot set up font!", "");
                fontCollection.Dispose();
                fontCollection = null;
            }
        }

        /// <summary>
        /// Disposes the shared font collection when the process exits; the null check covers the
        /// case where the static constructor already gave up on it.
        /// </summary>
        private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
        {
            if (fontCollection != null)
            {
                fontCollection.Dispose();
                fontCollection = null;
            }
        }

        /// <summary>
        /// Returns the first family of the private collection, or generic sans serif when the
        /// collection is null or empty.
        /// </summary>
        internal System.Drawing.FontFamily GetEmebeddedFont()
        {
            FontFamily fam = FontFamily.GenericSansSerif;
            if (fontCollection != null && fontCollection.Families.Length > 0)
            {
                fam = fontCollection.Families[0];
            }
            return fam;
        }

        /// <summary>
        /// Kind of gauge created when the user drags out a rectangle on empty space in edit mode;
        /// OnMouseUp passes it to AddGauge.
        /// </summary>
        public GaugeAddType GaugeAddType { get; set; }

        /// <summary>
        /// True if the template has been edited by the user.
        /// </summary>
        public bool TemplateEdited { get; set; }

        /// <summary>
        /// Order matters: Gauges and the indicators exist before InitializeComponent starts the
        /// update timer, the preference stores and the lease are set up before any channel work,
        /// and event subscriptions come last. Every one of these subscriptions except
        /// ChannelManager.AvailableAdded, ChannelManager.ChannelListChanged and PreviewKeyDown is
        /// removed in CLGaugePanel_Disposed.
        /// </summary>
        public CLGaugePanel()
        {
            Gauges = new List<CLGauge>();

            // Each indicator uses a 0..1 unitless range with one breakpoint at 0 and a fixed CPU
            // channel ID. The 20x20 size is replaced by the 60x60 row layout in OnLayout once the
            // panel's size changes.
            IndicatorGauges[0] = new CLSquareLed(this)
            {
                Range = new DisplayRange("CONNECTED", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(1, (Unit)null), 0,
                    new ChannelID(SourceTypeID.CPU, 0, 0x0028, ChannelTypeID.Unknown, 0xFF)),
                Size = new SizeF(20, 20)
            };
            IndicatorGauges[0].Range.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(0, (Unit)null), Color.Blue));
            // The sampling LED is not fed from its channel: the tick handler sets it to 1 or 0
            // from ChannelManager.Logging.
            IndicatorGauges[1] = new CLSquareSamplingLed(this)
            {
                Range = new DisplayRange("SAMPLING", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(1, (Unit)null), 0,
                    new ChannelID(SourceTypeID.CPU, 0, 0x7501, ChannelTypeID.Unknown, 0xFF)),
                Size = new SizeF(20, 20)
            };
            IndicatorGauges[1].Range.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(0, (Unit)null), Color.Green));
            IndicatorGauges[2] = new CLSquareLed(this)
            {
                Range = new DisplayRange("LOAD", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(1, (Unit)null), 0,
                    new ChannelID(SourceTypeID.CPU, 0, 0x7505, ChannelTypeID.Unknown, 0xFF)),
                Size = new SizeF(20, 20)
            };
            IndicatorGauges[2].Range.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(0, (Unit)null), Color.Yellow));
            IndicatorGauges[3] = new CLSquareLed(this)
            {
                Range = new DisplayRange("BRAKE", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(1, (Unit)null), 0,
                    new ChannelID(SourceTypeID.CPU, 0, 0x7502, ChannelTypeID.Unknown, 0xFF)),
                Size = new SizeF(20, 20)
            };
            IndicatorGauges[3].Range.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(0, (Unit)null), Color.Red));
            // Added first so they sit at the bottom of the drawing order, beneath gauges added
            // later.
            Gauges.Add(IndicatorGauges[0]);
            Gauges.Add(IndicatorGauges[1]);
            Gauges.Add(IndicatorGauges[2]);
            Gauges.Add(IndicatorGauges[3]);

            // Any failure in this outer block is logged and leaves GaugePreferences null; the
            // panel still works, but SetGaugeChannel and ShowGaugeProperties then skip the user
            // store.
            try
            {
                string dir = SuiteInfo.GetAppDataDirectory();
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The user settings database is opened here, but it is only assigned to
                // GaugePreferences after it has been read successfully further down.
                var gaugePreferences_db = new GaugePreferencesStore(Path.Combine(dir, "PowerCore.Settings.db"));
                var defaultGaugeSettings_db = Path.Combine(dir, "PowerCore.DefaultGaugeSettings.db");
                try
                {
                    // The default database is seeded from the embedded resource only when the file
                    // is absent, so an existing file is used as it is.
                    if (!File.Exists(defaultGaugeSettings_db))
                    {
                        File.WriteAllBytes(defaultGaugeSettings_db, DORLATIX.Controls.Gauges.Properties.Resources.PowerCore_DefaultGauges);
                    }
                    var defaultGaugePreferences_db = new GaugePreferencesStore(defaultGaugeSettings_db);
                    // The count is discarded. The call runs inside the try, so if reading fails
                    // the field stays null and the catch deletes the file, which lets the next
                    // start write a fresh copy from the resource.
                    defaultGaugePreferences_db.CountStoredPreferences();
                    _DefaultGaugePreferences = defaultGaugePreferences_db;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error initializing default gauge preferences store.");
                    try
                    {
                        // A failed delete is ignored; the default store simply stays unavailable.
                        File.Delete(defaultGaugeSettings_db);
                    }
                    catch { }
                }
                // Same read check for the user store, but a failure here goes to the outer catch
                // and the file is kept.
                gaugePreferences_db.CountStoredPreferences();
                GaugePreferences = gaugePreferences_db;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error setting up gauge preferences store!");
            }

            // The lease must exist before the first tick, because the tick handler activates
            // channels under it.
            gaugeLease = ChannelManager.CreateLease(true);

            // UserPaint together with AllPaintingInWmPaint makes the control do all of its drawing
            // in OnPaint without a separate background erase, and OptimizedDoubleBuffer draws into
            // an off-screen buffer to avoid flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Creates both timers. The first is enabled with a 1 ms interval, which in practice is
            // limited by the Windows Forms timer resolution, so ticks begin as soon as messages
            // are processed.
            InitializeComponent();
            try
            {
                // Uses the embedded font at size 8 when it can be built, otherwise generic sans
                // serif at the same size.
                Font = new Font(GetEmebeddedFont(), 8);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to load embedded font.");
                Font = new Font(FontFamily.GenericSansSerif, 8);
            }

            Disposed += new EventHandler(CLGaugePanel_Disposed);
            LoadManager.LoadControlChanged += new LoadControlChangedEvent(LoadManager_LoadControlChanged);
            ChannelManager.SamplingChanged += ChannelManager_SamplingChanged;
            ChannelManager.AirFuelTypeChanged += ChannelManager_AirFuelTypeChanged;
            ChannelManager.AvailableAdded += ChannelManager_AvailableAdded;
            ChannelManager.ChannelListChanged += ChannelManager_ChannelListChanged;
            UnitsManager.OnSelectedUnitChanged += UnitsManager_OnUnitChanged;
            PreviewKeyDown += CLGaugePanel_PreviewKeyDown;
        }

        private void ChannelManager_ChannelListChanged(IEnumerable<ChannelID> changedchannel, bool channeladded)
        {
        }

        /// <summary>
        /// When new USB channels become available, every gauge bound to a USB channel whose info
        /// has the same name as a new channel is rebound to the new ID. Matching is by name, so a
        /// gauge keeps following a USB channel of the same name even when its ID changes. Only new
        /// IDs whose FileIndex is 0xFF are considered.
        /// </summary>
        private void ChannelManager_AvailableAdded(object sender, ChannelsEventArgs e)
        {
            foreach (var id in e.IDs)
            {
                if (id != null && id.SourceType == SourceTypeID.USBChannel)
                {
                    if ((id?.FileIndex) is byte ind && ind == 0xFF)
                    {
                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(id, out var info))
                        {
                            foreach (var gauge in Gauges)
                            {
                                if (gauge.Range.Channel is ChannelID rid && rid.SourceType == SourceTypeID.USBChannel)
                                {
                                    if (ChannelManager.TryGetChannelInfo(rid, out var rinfo) && info.Name == rinfo.Name)
                                    {
                                        gauge.Range.Channel = id;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Version 3 Controls

        /// <summary>
        /// True only when the gauge has a range whose channel type is AirFuelRatio; a gauge without
        /// a range or without a channel counts as false.
        /// </summary>
        private bool CheckIfAfrGauge(CLGauge gauge)
        {
            bool isafr = false;
            if (gauge.Range != null)
            {
                var gid = gauge.Range.Channel;
                if (gid != null && gid.ChannelType == ChannelTypeID.AirFuelRatio)
                {
                    isafr = true;
                }
            }
            return isafr;
        }

        /// <summary>
        /// Rebuilds an AFR gauge's range from the current air-fuel type: min, max and the
        /// stoichiometric reference are set in gasoline AFR units, then FindDivisions rounds the
        /// limits and picks tick count and precision. The range is assigned back to Range and the
        /// needle is reset to the new minimum. A null air-fuel type leaves the gauge unchanged.
        /// </summary>
        private void AutosetAfrGauge(CLGauge gauge, AirFuelType airFuelType)
        {
            if (airFuelType != null)
            {
                var drange = gauge.Range;
                drange.Min = new DimensionedQuantity(airFuelType.MinAfr, Unit.AFR.AfrGasoline);
                drange.Max = new DimensionedQuantity(airFuelType.MaxAfr, Unit.AFR.AfrGasoline);
                drange.ReferenceValue = new DimensionedQuantity(airFuelType.StoichValue, Unit.AFR.AfrGasoline);
                // FindDivisions works on the values in the selected unit and returns ticks,
                // precision and the adjusted min and max as Item1 to Item4; the adjusted limits
                // replace the raw ones.
                var divinfo = DisplayRange.FindDivisions(drange.Min.AsSelectedUnit, drange.Max.AsSelectedUnit, gauge.DivisionInfo);
                var ticks = divinfo.Item1;
                var precis = divinfo.Item2;
                var nmin = divinfo.Item3;
                var nmax = divinfo.Item4;
                drange.Min = new DimensionedQuantity(nmin, drange.Min.SelectedUnit);
                drange.Max = new DimensionedQuantity(nmax, drange.Max.SelectedUnit);
                drange.Ticks = ticks;
                drange.Precision = precis;
                gauge.Range = drange;
                gauge.Value = drange.Min;
            }
        }

        /// <summary>
        /// The update is queued through Antifreeze.AutoBeginInvoke_Async rather than run inside the
        /// event call. Digital gauges are excluded and keep their own range.
        /// </summary>
        private void ChannelManager_AirFuelTypeChanged(object sender, EventArgs e)
        {
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                var airFuelType = ChannelManager.AirFuelType;
                Gauges.ForEach((gauge) =>
                {
                    if (CheckIfAfrGauge(gauge) && !(gauge is CLDigitalGauge))
                    {
                        AutosetAfrGauge(gauge, airFuelType);
                    }
                });
            });
        }

        /// <summary>
        /// Marks the arrow keys as input keys so they reach OnKeyDown for moving and resizing
        /// gauges instead of moving focus between controls.
        /// </summary>
        private void CLGaugePanel_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Right:
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                    e.IsInputKey = true;
                    break;
            }

        }

        /// <summary>
        /// The logo is one third of the panel width, keeps its aspect ratio, is centred
        /// horizontally and sits 5% of the height from the top. Example: an 900x600 panel and a 3:1
        /// logo give width 300, height 100, X 300 and Y 30.
        /// </summary>
        public Rectangle CalcLogoRect()
        {
            float logoAspectRatio = (float)logo.Width / logo.Height;
            float logoWidthToPanelWidthRatio = 0.3333333f;
            float topMarginRatio = 0.05f;
            var logoWidth = Width * logoWidthToPanelWidthRatio;
            var logoHeight = logoWidth / logoAspectRatio;
            return new Rectangle((int)Math.Round(Width / 2 - logoWidth / 2), (int)Math.Round(topMarginRatio * Height), (int)Math.Round(logoWidth), (int)Math.Round(logoHeight));
        }

        /// <summary>
        /// Every gauge rebuilds its cached background after a unit change. Unlike UpdateUnits, this
        /// loop is not batched with BeginUpdate/EndUpdate.
        /// </summary>
        private void UnitsManager_OnUnitChanged(UnitType unitType, DORLATIX.Channels.Units.Unit oldUnit, DORLATIX.Channels.Units.Unit newUnit)
        {
            foreach (var gauge in Gauges)
            {
                gauge.RedrawBackground();
            }
        }

        /// <summary>
        /// Min/max markers are cleared only when the change leaves logging on; stopping logging
        /// keeps them.
        /// </summary>
        void ChannelManager_SamplingChanged(object sender, EventArgs e)
        {
            if (ChannelManager.Logging)
            {
                Antifreeze.AutoBeginInvoke_Async(() =>
                {
                    foreach (var gauge in Gauges)
                    {
                        gauge.ClearMinMax();
                    }
                });
            }
        }

        /// <summary>
        /// The new state is stored in LcState at once, so a range click handled before the queued
        /// update runs already uses it. The queued work reads LcState again when it runs, so if
        /// several changes arrive quickly each queued update applies the newest state.
        /// </summary>
        void LoadManager_LoadControlChanged(object sender, LoadControlChangedArgs e)
        {
            LcState = new LoadControlState
            {
                LCSource = e.Source,
                SetPoint1 = e.SetPoint1,
                SetPoint2 = e.SetPoint2
            };
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                var state = LcState;
                UpdateGaugeLoadControlInfo(state.LCSource, state.SetPoint1, state.SetPoint2);
            });
        }

        /// <summary>
        /// Written by the load-control handler and read by UI code. volatile makes a newly assigned
        /// snapshot visible across threads; each change assigns a new object, the old one is never
        /// edited, and the field is null until the first event.
        /// </summary>
        internal volatile LoadControlState LcState;

        /// <summary>
        /// Releases everything the panel owns: user gauges and the undo stack through ClearGauges,
        /// the indicator gauges, both preference stores with errors logged, the channel lease, the
        /// event subscriptions, the background buffer and its Graphics, and the logo.
        /// </summary>
        void CLGaugePanel_Disposed(object sender, EventArgs e)
        {
            ClearGauges();
            foreach (CLGauge gauge in IndicatorGauges)
            {
                if (gauge != null)
                {
                    gauge.Dispose();
                }
            }

            if (GaugePreferences != null)
            {
                try
                {
                    GaugePreferences.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error disposing gauge preferences");
                }
            }

            if (_DefaultGaugePreferences != null)
            {
                try
                {
                    _DefaultGaugePreferences.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error disposing default gauges settings");
                }
            }

            ChannelManager.ReleaseLease(gaugeLease);
            LoadManager.LoadControlChanged -= new LoadControlChangedEvent(LoadManager_LoadControlChanged);
            ChannelManager.SamplingChanged -= ChannelManager_SamplingChanged;
            ChannelManager.AirFuelTypeChanged -= ChannelManager_AirFuelTypeChanged;
            UnitsManager.OnSelectedUnitChanged -= UnitsManager_OnUnitChanged;

            // The designer's Dispose(bool) disposes _BackBuf and sets it to null before the base
            // class runs, so these checks may find the buffer already gone.
            if (_BackG != null)
            {
                _BackG.Dispose();
                _BackG = null;
            }
            if (_BackBuf != null)
            {
                _BackBuf.Dispose();
                _BackBuf = null;
            }
            if (logo != null)
            {
                logo.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A 300x100 rectangle centred horizontally with its top at y = 75; for a panel 786 px wide
        /// its left edge is 243. OnPaint draws the warnings inside it, and the tick handler
        /// invalidates it while warnings are active.
        /// </summary>
        private Rectangle GetWarningPanelRect()
        {
            Size warningSize = new Size(300, 100);
            Rectangle warningRect = new Rectangle((int)Width / 2 - warningSize.Width / 2, 75, warningSize.Width, warningSize.Height);
            return warningRect;
        }

        /// <summary>
        /// Full-size cached background (tiles, shadow, metal panel, badge) and the Graphics that
        /// draws into it. Both are rebuilt when the control's size no longer matches.
        /// </summary>
        private Bitmap _BackBuf;
        private System.Drawing.Graphics _BackG;

        /// <summary>
        /// Drawing order: copy the cached background for the clip area, redraw the warning area,
        /// add edit-mode grid and FPS, draw the rubber band, paint each gauge in its own
        /// coordinates, add edit decorations, then draw the warning overlay on top of everything.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DateTime startTime = HighAccuracyTimer.Now;
            frameDrawTimes.Add(startTime);
            // A size mismatch throws the buffer away here; it is rebuilt further down at the new
            // size.
            if (_BackBuf != null)
            {
                if (_BackBuf.Width != Width || _BackBuf.Height != Height)
                {
                    _BackG.Dispose();
                    _BackBuf.Dispose();
                    _BackBuf = null;
                }
            }

            // The logo strip and badge are 46 px high at heights of 1024 or more, and scaled by
            // Height/1024 below that. When the scaled value falls under 25 the strip vanishes and
            // the badge stays 25 high. Example: Height 768 gives 34.5 for both; Height 500 gives
            // 22.4, so the strip becomes 0 and the badge 25.
            float logoTargetHeight = 46;
            float bottomDipTargetHeight = 46;
            float bottomDipMinHeight = 25;
            if (Height < 1024)
            {
                logoTargetHeight = logoTargetHeight * (Height / 1024f);
                if (logoTargetHeight < bottomDipMinHeight)
                {
                    bottomDipTargetHeight = bottomDipMinHeight;
                    logoTargetHeight = 0;
                }
                else
                {
                    bottomDipTargetHeight = logoTargetHeight;
                }
            }

            // Badge width follows its bitmap's aspect ratio at the strip height chosen above.
            float logoAspectRatio = (float)brirolioBadgeBitmap.Width / brirolioBadgeBitmap.Height;
            SizeF targetLogoRect = new SizeF(bottomDipTargetHeight * logoAspectRatio, bottomDipTargetHeight);

            // The panel area sits below the optional 20 px top dip and above the logo strip.
            // Example: 786x528 with DoTopDip gives a scaled strip of 23.7, which is below 25 and
            // becomes 0, so the panel is (0,20,786,508).
            Rectangle panelRect = new Rectangle(0, DoTopDip ? 20 : 0, Width, Height - ((DoTopDip ? 20 : 0) + (int)Math.Round(logoTargetHeight)));
            if (_BackBuf == null)
            {
                // Built only when missing. Tiles are copied with SourceCopy so they replace pixels
                // instead of blending, then SourceOver is restored because the shadow, panel and
                // badge rely on alpha blending.
                _BackBuf = new Bitmap(Width, Height);
                _BackG = System.Drawing.Graphics.FromImage(_BackBuf);
                _BackG.SmoothingMode = SmoothingMode.HighQuality;
                _BackG.CompositingQuality = CompositingQuality.HighQuality;
                _BackG.CompositingMode = CompositingMode.SourceCopy;
                // The nested loops cover the whole control; tiles in the last row and column may
                // extend past the edge and are cut off by the bitmap bounds.
                for (int x = 0; x < Width; x += gateBmp.Width)
                {
                    for (int y = 0; y < Height; y += gateBmp.Height)
                    {
                        Rectangle rect = new Rectangle(x, y, gateBmp.Width, gateBmp.Height);
                        _BackG.DrawImageUnscaled(gateBmp, rect);
                    }
                }
                _BackG.CompositingMode = CompositingMode.SourceOver;

                // A 20 px shadow band is centred on the panel's bottom edge and drawn before the
                // panel, so the panel covers its upper half and only the lower half shows.
                Shadow.DrawBoxShadow(_BackG, new Rectangle(panelRect.Left, panelRect.Bottom - 10, panelRect.Width, 20), Brushes.Black, 0, 0, 10, 10);
                MetalPanel.DrawMetalPanel(_BackG, panelRect, DoTopDip);

                _BackG.DrawImage(brirolioBadgeBitmap,
                    new RectangleF(0, Height - targetLogoRect.Height, targetLogoRect.Width, targetLogoRect.Height),
                    new RectangleF(0, 0, brirolioBadgeBitmap.Width, brirolioBadgeBitmap.Height),
                    GraphicsUnit.Pixel);
            }

            // Only the clip rectangle is copied. SourceCopy replaces the destination pixels
            // outright, and SourceOver is restored because everything drawn after this needs
            // blending.
            e.Graphics.CompositingMode = CompositingMode.SourceCopy;
            e.Graphics.DrawImage(_BackBuf, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            e.Graphics.CompositingMode = CompositingMode.SourceOver;

            // With warnings active, the background under the warning rectangle is copied again
            // with the transform reset, so the overlay drawn at the end starts from plain
            // background in that area.
            Rectangle warningRect = GetWarningPanelRect();
            if (AnyErrorsActive)
            {
                e.Graphics.ResetTransform();
                e.Graphics.CompositingMode = CompositingMode.SourceCopy;
                e.Graphics.DrawImage(_BackBuf, warningRect, warningRect, GraphicsUnit.Pixel);
                e.Graphics.CompositingMode = CompositingMode.SourceOver;
            }

            if (EditMode)
            {
                // The grid is clipped to the metal panel's shape, and the previous clip is
                // restored once the grid is done.
                using (GraphicsPath displayArea = MetalPanel.MakePath(panelRect, MetalPanel.PathPortion.Full, DoTopDip))
                {
                    Region oldClip = e.Graphics.Clip;
                    e.Graphics.SetClip(displayArea);

                    // Crosses are 50 px wide and tall and placed every 150 px (loop step 3 times
                    // the 50 px grid step), starting at the panel centre.
                    Size gridstep = new Size(50, 50);
                    Font font = Cache.GetFont(Font.FontFamily, 14, FontStyle.Bold);
                    e.Graphics.DrawString("Edit Mode", font, Cache.GetBrush(Color.FromArgb(50, Color.White)), panelRect.Left + 10, panelRect.Top + 10);
                    e.Graphics.DrawString("Edit Mode", font, Cache.GetBrush(Color.FromArgb(50, Color.White)), panelRect.Right - 110, panelRect.Top + 10);

                    int xstart = (panelRect.Left + panelRect.Right) / 2, ystart = (panelRect.Top + panelRect.Bottom) / 2;
                    // The four loop pairs cover the quadrants right-down, right-up, left-down and
                    // left-up. The upward and leftward loops start at -3 so the centre row and
                    // column are not drawn twice. Each condition tests the previous position, so
                    // one cross beyond the edge is drawn and the clip cuts it. Example: a centre X
                    // of 393 gives columns at 393, 543, 693 and so on, and at 243, 93 and so on.
                    for (int i = 0; xstart + (i - 3) * gridstep.Width <= panelRect.Right; i += 3)
                    {
                        for (int j = 0; ystart + (j - 3) * gridstep.Height <= panelRect.Bottom; j += 3)
                        {
                            int x = i * gridstep.Width, y = j * gridstep.Height;
                            Pen axPen = Cache.GetPen(Color.FromArgb(50, Color.White), 0.5f, DashStyle.Solid);
                            e.Graphics.DrawLine(axPen, xstart + x - gridstep.Width / 2, ystart + y, xstart + x + gridstep.Width / 2, ystart + y);
                            e.Graphics.DrawLine(axPen, xstart + x, ystart + y - gridstep.Height / 2, xstart + x, ystart + y + gridstep.Height / 2);
                        }
                        for (int j = -3; ystart + (j + 3) * gridstep.Height >= panelRect.Top; j -= 3)
                        {
                            int x = i * gridstep.Width, y = j * gridstep.Height;
                            Pen axPen = Cache.GetPen(Color.FromArgb(50, Color.White), 0.5f, DashStyle.Solid);
                            e.Graphics.DrawLine(axPen, xstart + x - gridstep.Width / 2, ystart + y, xstart + x + gridstep.Width / 2, ystart + y);
                            e.Graphics.DrawLine(axPen, xstart + x, ystart + y - gridstep.Height / 2, xstart + x, ystart + y + gridstep.Height / 2);
                        }
                    }
                    for (int i = -3; xstart + (i + 3) * gridstep.Width >= panelRect.Left; i -= 3)
                    {
                        for (int j = 0; ystart + (j - 3) * gridstep.Height <= panelRect.Bottom; j += 3)
                        {
                            int x = i * gridstep.Width, y = j * gridstep.Height;
                            Pen axPen = Cache.GetPen(Color.FromArgb(50, Color.White), 0.5f, DashStyle.Solid);
                            e.Graphics.DrawLine(axPen, xstart + x - gridstep.Width / 2, ystart + y, xstart + x + gridstep.Width / 2, ystart + y);
                            e.Graphics.DrawLine(axPen, xstart + x, ystart + y - gridstep.Height / 2, xstart + x, ystart + y + gridstep.Height / 2);
                        }
                        for (int j = -3; ystart + (j + 3) * gridstep.Height >= panelRect.Top; j -= 3)
                        {
                            int x = i * gridstep.Width, y = j * gridstep.Height;
                            Pen axPen = Cache.GetPen(Color.FromArgb(50, Color.White), 0.5f, DashStyle.Solid);
                            e.Graphics.DrawLine(axPen, xstart + x - gridstep.Width / 2, ystart + y, xstart + x + gridstep.Width / 2, ystart + y);
                            e.Graphics.DrawLine(axPen, xstart + x, ystart + y - gridstep.Height / 2, xstart + x, ystart + y + gridstep.Height / 2);
                        }
                    }

                    e.Graphics.Clip = oldClip;
                }
            }

            if (EditMode)
            {
                // Frame rate is the number of recorded paint starts divided by the seconds since
                // the oldest one, rounded to a whole number.
                DateTime oldestFrame = frameDrawTimes.FirstOrDefault();
                String framerate = Math.Round(frameDrawTimes.Count / ((HighAccuracyTimer.Now - oldestFrame).TotalSeconds)).ToString();
                e.Graphics.DrawString("FPS: " + framerate, Font, Brushes.White, 0, 0);
            }
            Rectangle hoverDrawnRect = new Rectangle();
            // The rubber band is drawn only while the left button is held in edit mode after a
            // press on empty space. It turns red while either side is under 40 px; OnMouseUp adds
            // a gauge only when both sides exceed 40.
            if (isMouseDown && EditMode && mouseDownHitInfo.Gauge == null)
            {
                if (!DragArea.IsEmpty)
                {
                    Color lighter = Color.FromArgb(127, 24, 56, 78);
                    Color darker = Color.FromArgb(200, 24, 56, 78);
                    if (DragArea.Width < 40 || DragArea.Height < 40)
                    {
                        lighter = Color.FromArgb(127, 50, 20, 20);
                        darker = Color.FromArgb(200, 50, 20, 20);
                    }
                    using (HatchBrush hb = new HatchBrush(HatchStyle.BackwardDiagonal, darker, lighter))
                    {
                        e.Graphics.FillRectangle(hb, DragArea);
                        e.Graphics.DrawRectangle(Cache.GetPen(darker, 2, DashStyle.Solid), Rectangle.Truncate(DragArea));
                    }
                }
            }

            // Each visible gauge is painted with a 5 px margin and skipped when that rectangle
            // misses the clip. The transform is moved to the gauge's location so the gauge draws
            // in its own coordinates. The clip rectangle handed to it is the overlap with the
            // paint clip, shifted by the paint clip's origin.
            foreach (CLGauge gauge in Gauges)
            {
                if (ShowIndicatorGauges || !IndicatorGauges.Contains(gauge))
                {
                    var fullrect = new Rectangle(Point.Round(gauge.Location), Size.Round(gauge.Size));
                    fullrect.Inflate(5, 5);
                    hoverDrawnRect = Rectangle.Union(fullrect, hoverDrawnRect);
                    e.Graphics.ResetTransform();
                    if (fullrect.IntersectsWith(e.ClipRectangle))
                    {
                        e.Graphics.TranslateTransform(gauge.Location.X, gauge.Location.Y);
                        fullrect.Intersect(e.ClipRectangle);
                        fullrect.X -= e.ClipRectangle.X;
                        fullrect.Y -= e.ClipRectangle.Y;
                        gauge.Paint(new PaintEventArgs(e.Graphics, fullrect));
                    }
                }
            }

            var renderTime = HighAccuracyTimer.Now - startTime;

            if (EditMode)
            {
                e.Graphics.ResetTransform();
                // Read-only gauges get no outline or size label.
                foreach (CLGauge gauge in Gauges.Where((g) => !g.Readonly))
                {
                    // && binds tighter than ||, so a gauge qualifies when it is hovered or the
                    // left button is down, unless the press hit a gauge's internal area, or when
                    // it is the selected gauge in every case.
                    if ((gauge == HoveredGauge ||
                        (isMouseDown && MouseButtons == MouseButtons.Left)) &&
                        (mouseDownHitInfo == null || mouseDownHitInfo.HitType != GaugeHitType.Internal) ||
                        gauge == SelectedGauge)
                    {
                        // Unselected gauges get a dashed dark blue outline; the selected one gets
                        // the edit box further down instead.
                        if (gauge != SelectedGauge)
                        {
                            Pen pen = Cache.GetPen(Color.DarkBlue, 1, DashStyle.Solid);
                            pen.DashPattern = new float[] { 3, 3 };
                            e.Graphics.DrawRectangle(pen, gauge.Location.X, gauge.Location.Y, gauge.Width, gauge.Height);
                        }
                        // The size label always shows on unselected gauges that qualified; on the
                        // selected gauge it shows only while a corner box is selected or the
                        // current press hit one. F0 rounds, so 200.4 x 150.6 reads "200x151".
                        if (gauge != SelectedGauge || (gauge == SelectedGauge && SelectedControlBox != ControlBox.None || mouseDownHitInfo != null && mouseDownHitInfo.ControlBox != ControlBox.None))
                        {
                            string sizeStr = $"{gauge.Width:F0}x{gauge.Height:F0}";

                            Font sizeFont = Cache.GetFont(FontFamily.GenericMonospace, 10, FontStyle.Bold);
                            var sizeSize = e.Graphics.MeasureString(sizeStr, sizeFont);
                            sizeSize.Width += 10;
                            sizeSize.Height += 5;
                            var sizeLoc = new RectangleF(
                                (gauge.Rect.Left + gauge.Rect.Right) / 2 - sizeSize.Width / 2,
                                (gauge.Rect.Top + gauge.Rect.Bottom) / 2 - sizeSize.Height / 2,
                                sizeSize.Width,
                                sizeSize.Height);
                            e.Graphics.FillRoundedRectangle(Cache.GetBrush(Color.FromArgb(240, Color.Black)), sizeLoc, 3);
                            e.Graphics.DrawString(sizeStr, sizeFont, Cache.GetBrush(Color.FromArgb(128, Color.White)), sizeLoc,
                                new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                        }
                    }
                }
                // Snap guides are shown while a press is active unless exactly Ctrl is held; the
                // snap helpers use the same test to turn snapping off. A guide whose end point is
                // (0,0) counts as absent.
                if (isMouseDown && mouseDownHitInfo != null)
                {
                    Pen redSnapLine = Cache.GetPen(Color.Purple, 3, DashStyle.Solid);
                    redSnapLine.DashPattern = new float[] { 3, 2 };
                    redSnapLine.DashCap = DashCap.Round;
                    if (ModifierKeys != Keys.Control)
                    {
                        if (!SnapLineHorizontal.P1.IsEmpty &&
                            !SnapLineHorizontal.P2.IsEmpty)
                        {
                            e.Graphics.DrawLine(redSnapLine, SnapLineHorizontal.P1, SnapLineHorizontal.P2);
                        }
                        if (!SnapLineVertical.P1.IsEmpty &&
                            !SnapLineVertical.P2.IsEmpty)
                        {
                            e.Graphics.DrawLine(redSnapLine, SnapLineVertical.P1, SnapLineVertical.P2);
                        }
                    }
                }
                // The edit box with corner boxes is hidden while the press is on the gauge's
                // internal area, and the gauge's own editors are hidden while the whole gauge is
                // being dragged. The editors are drawn in gauge coordinates.
                if (SelectedGauge != null)
                {
                    if (!isMouseDown ||
                        mouseDownHitInfo == null ||
                        mouseDownHitInfo.HitType != GaugeHitType.Internal)
                    {
                        DrawGaugeEditBox(e.Graphics, showControlBoxes: true, showInnerBounds: true);
                    }
                    if (!isMouseDown ||
                        mouseDownHitInfo == null ||
                        mouseDownHitInfo.HitType != GaugeHitType.Gauge)
                    {
                        e.Graphics.ResetTransform();
                        e.Graphics.TranslateTransform(SelectedGauge.Location.X, SelectedGauge.Location.Y);
                        SelectedGauge.DrawEditors(e.Graphics);
                        e.Graphics.ResetTransform();
                    }
                }
            }

            // The overlay appears for active warnings, and during a needle sweep all three texts
            // are shown at once. Each text is turned into a GraphicsPath at 16 px from the panel
            // font's family, outlined with a semi-transparent pen and filled.
            if (AllowErrorDrawing && (AnyErrorsActive || PerformingNeedleSweep))
            {
                e.Graphics.ResetTransform();
                e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

                if (EBrakeOn || PerformingNeedleSweep)
                {
                    // E-STOP is centred on the warning rectangle, 35 px below its top.
                    string estopText = "⛒" + Environment.NewLine + "E-STOP";
                    StringFormat formatEstopStr = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.None };
                    using (var errorEstopPath = new GraphicsPath())
                    {
                        PointF PEstopSize = new PointF((warningRect.Left + warningRect.Right) / 2f, warningRect.Top + 35);
                        errorEstopPath.AddString(estopText, Font.FontFamily, (int)FontStyle.Bold, 16, PEstopSize, formatEstopStr);
                        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                        Pen errorPenEstop = Cache.GetPen(Color.FromArgb(100, Color.DarkRed), 2, DashStyle.Solid);
                        errorPenEstop.LineJoin = LineJoin.Miter;
                        e.Graphics.DrawPath(errorPenEstop, errorEstopPath);
                        e.Graphics.FillPath(Brushes.Red, errorEstopPath);
                    }
                }

                if (AtmoWarningActive || PerformingNeedleSweep)
                {
                    // NO ATMO is centred 45 px inside the warning rectangle's right edge, at the
                    // same height as E-STOP.
                    string atmoText = "⚠" + Environment.NewLine + "NO ATMO" + Environment.NewLine + "CONNECTED";
                    StringFormat formatAtmoStr = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.None };
                    using (var errorAtmoPath = new GraphicsPath())
                    {
                        PointF PAtmoSize = new PointF(warningRect.Right - 45, warningRect.Top + 35);
                        errorAtmoPath.AddString(atmoText, Font.FontFamily, (int)FontStyle.Bold, 16, PAtmoSize, formatAtmoStr);
                        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                        Pen errorPenAtmo = Cache.GetPen(Color.FromArgb(100, Color.OrangeRed), 2, DashStyle.Solid);
                        errorPenAtmo.LineJoin = LineJoin.Miter;
                        e.Graphics.DrawPath(errorPenAtmo, errorAtmoPath);
                        e.Graphics.FillPath(Brushes.Orange, errorAtmoPath);
                    }
                }

                if (DynoErrorActive || DynoUrgentErrorActive || PerformingNeedleSweep)
                {
                    // For urgent errors the text dims on odd UTC seconds (outline alpha 25 instead
                    // of 100, fill 50 instead of 255). The blink depends on the tick handler
                    // invalidating the warning rectangle while warnings are active.
                    bool strong = true;
                    if (DynoUrgentErrorActive)
                    {
                        if (DateTime.UtcNow.Second % 2 == 1)
                        {
                            strong = false;
                        }
                    }

                    StringFormat formatCLStr = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.None };
                    // DYNO ERROR is centred 45 px inside the warning rectangle's left edge,
                    // mirroring the NO ATMO text on the right.
                    var p = new PointF(warningRect.Left + 45, warningRect.Top + 35);
                    string CLErrorText = "DYNO" + Environment.NewLine + "ERROR";
                    using (var errorPath = new GraphicsPath())
                    {
                        errorPath.AddString(CLErrorText, Font.FontFamily, (int)FontStyle.Bold, 16, p, formatCLStr);
                        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                        Pen errorPen = Cache.GetPen(Color.FromArgb(strong ? 100 : 25, Color.OrangeRed), 2, DashStyle.Solid);
                        errorPen.LineJoin = LineJoin.Miter;
                        e.Graphics.DrawPath(errorPen, errorPath);
                        e.Graphics.FillPath(Cache.GetBrush(Color.FromArgb(strong ? 255 : 50, Color.Orange)), errorPath);
                    }
                    // Two bracket shapes frame the text, each a 50 px tall bar 35 px from the text
                    // centre with short arms pointing inward. StartFigure keeps the two brackets
                    // apart so no line joins them.
                    using (var slashPath = new GraphicsPath())
                    {
                        slashPath.AddLine(p.X - 15, p.Y - 25, p.X - 30, p.Y - 25);
                        slashPath.AddLine(p.X - 35, p.Y - 25, p.X - 35, p.Y + 25);
                        slashPath.AddLine(p.X - 35, p.Y + 25, p.X - 15, p.Y + 25);
                        slashPath.StartFigure();
                        slashPath.AddLine(p.X + 15, p.Y - 25, p.X + 30, p.Y - 25);
                        slashPath.AddLine(p.X + 35, p.Y - 25, p.X + 35, p.Y + 25);
                        slashPath.AddLine(p.X + 35, p.Y + 25, p.X + 15, p.Y + 25);

                        // The brackets are drawn twice, first with a wide dark orange pen and then
                        // with a narrower orange pen on top, which leaves a dark rim around each
                        // stroke.
                        var slashPen = Cache.GetPen(Color.FromArgb(strong ? 100 : 25, Color.DarkOrange), 6, DashStyle.Solid);
                        slashPen.LineJoin = LineJoin.Miter;
                        e.Graphics.DrawPath(slashPen, slashPath);

                        slashPen = Cache.GetPen(Color.FromArgb(strong ? 255 : 50, Color.Orange), 3.5f, DashStyle.Solid);
                        slashPen.LineJoin = LineJoin.Miter;
                        e.Graphics.DrawPath(slashPen, slashPath);
                    }
                }
            }
        }

        /// <summary>
        /// On a size change every gauge is rescaled from the previous size; the first layout only
        /// records the size, so nothing moves until the second. Gauges marked FillPanel cover the
        /// client area minus padding, the indicators form a fixed row, and the rest scale by the
        /// width and height ratios.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (!previousSize.IsEmpty && previousSize != Size)
            {
                // Example: 800x600 shrinking to 400x300 gives ratios of 0.5, so a gauge at
                // (100,100) sized 200x150 moves to (50,50) and becomes 100x75.
                float ratioX = (float)Size.Width / previousSize.Width;
                float ratioY = (float)Size.Height / previousSize.Height;
                foreach (CLGauge gauge in Gauges)
                {
                    if (gauge.FillPanel)
                    {
                        gauge.Location = new PointF(Padding.Left, Padding.Top);
                        gauge.Size = new SizeF(
                            Width - Padding.Size.Width,
                            Height - Padding.Size.Height
                            );
                    }
                    else
                    {
                        int indicatorIndex = -1;
                        for (int i = 0; i < IndicatorGauges.Length; ++i)
                        {
                            if (IndicatorGauges[i] == gauge) indicatorIndex = i;
                        }

                        if (indicatorIndex != -1)
                        {
                            // Indicators are 60x60, 5 px from the top, 72 px apart (1.2 times
                            // their width) and centred as a group. With a width of 786 the base X
                            // is 363, so index 0 lands at 255 and index 3 at 471.
                            var gaugeSize = new SizeF(60, 60);
                            int indicatorGaugesTopMargin = 5;
                            var gaugeLoc = new PointF(Width / 2f - gaugeSize.Width / 2, indicatorGaugesTopMargin);
                            gaugeLoc.X += (indicatorIndex - 1.5f) * gaugeSize.Width * 1.2f;

                            gauge.Location = gaugeLoc;
                            gauge.Size = gaugeSize;
                        }
                        else
                        {
                            gauge.Location = new PointF(gauge.Location.X * ratioX, gauge.Location.Y * ratioY);
                            var newSize = new SizeF(gauge.Size.Width * ratioX, gauge.Size.Height * ratioY);
                            // Sizes are clamped to at least 10x10. Clamping keeps them from
                            // vanishing, but shrinking and then growing again will not restore a
                            // clamped gauge's old size.
                            var min = new Size(10, 10);
                            if (newSize.Width < min.Width) newSize.Width = min.Width;
                            if (newSize.Height < min.Height) newSize.Height = min.Height;
                            gauge.Size = newSize;
                        }
                    }
                }
            }
            // Stored after every layout, so the next size change scales from this size.
            previousSize = Size;
        }

        private Size previousSize = Size.Empty;

        /// <summary>
        /// Any RequestInvalidate calls made while the base resize handling runs are merged into a
        /// single invalidation by the surrounding BeginUpdate/EndUpdate.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            BeginUpdate();
            base.OnResize(e);
            EndUpdate();
        }

        /// <summary>
        /// The clone is moved 10 px right and down so it does not hide the original, gets its own
        /// RangeClicked subscription, is appended on top and becomes the selected gauge. A Clone
        /// result that is not a CLGauge leaves the panel unchanged.
        /// </summary>
        public void DuplicateGauge(CLGauge gauge)
        {
            var clone = gauge.Clone() as CLGauge;
            if (clone != null)
            {
                clone.Location = new PointF(clone.Location.X + 10, clone.Location.Y + 10);
                clone.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                Gauges.Add(clone);
                SelectedGauge = clone;
                Invalidate();
            }
        }

        /// <summary>
        /// Turns fractions of the panel size into pixels; (0.25,0.1,0.5,0.2) on an 800x600 panel
        /// becomes (200,60,400,120).
        /// </summary>
        private RectangleF FromRelative(RectangleF rel)
        {
            return new RectangleF(rel.X * Width, rel.Y * Height, rel.Width * Width, rel.Height * Height);
        }

        /// <summary>
        /// Writes one GaugeSettings element per gauge not marked TemplateIgnore under a
        /// GaugeTemplate root, with invariant-culture numbers, and overwrites the file. Bounds are
        /// stored relative to the current panel size so a template fits panels of any size.
        /// </summary>
        public void SaveGaugeTemplate(string templatePath, bool saveBlanks)
        {
            using (new OperationCulture(CultureInfo.InvariantCulture))
            {
                var gaugeDoc = new XDocument(
                    new XElement("GaugeTemplate")
                    );

                foreach (var gauge in Gauges.Where((g) => !g.TemplateIgnore))
                {
                    var settings = new XElement("GaugeSettings");
                    // The ChannelID element is written only for bound gauges. Its FileIndex is not
                    // stored; LoadGaugeTemplate rebuilds the ID with 0xFF.
                    if (gauge.Range?.Channel != null)
                    {
                        var channelIdEle = new XElement("ChannelID");
                        settings.Add(channelIdEle);
                        channelIdEle.Add(new XElement("DeviceType", (uint)gauge.Range.Channel.SourceType));
                        channelIdEle.Add(new XElement("Index", gauge.Range.Channel.SourceIndex));
                        channelIdEle.Add(new XElement("ChannelType", (ushort)gauge.Range.Channel.ChannelType));
                        channelIdEle.Add(new XElement("DeviceChannel", gauge.Range.Channel.SourceChannel));
                    }
                    settings.Add(new XElement("GaugeType", (int)gauge.GaugeType));

                    var gaugeBounds = new XElement("GaugeBounds");
                    settings.Add(gaugeBounds);
                    // Example: a gauge at X 200 on an 800 px wide panel is written as "0.25".
                    gaugeBounds.Add(new XElement("Left", (gauge.Location.X / Width).ToString(CultureInfo.InvariantCulture)));
                    gaugeBounds.Add(new XElement("Top", (gauge.Location.Y / Height).ToString(CultureInfo.InvariantCulture)));
                    gaugeBounds.Add(new XElement("Width", (gauge.Width / Width).ToString(CultureInfo.InvariantCulture)));
                    gaugeBounds.Add(new XElement("Height", (gauge.Height / Height).ToString(CultureInfo.InvariantCulture)));

                    settings.Add(new XElement("Title1", gauge.Range?.Name));
                    // Title2 and Digits are written with fixed values. The loader reads Digits
                    // with int.Parse, so the element has to be present.
                    settings.Add(new XElement("Title2"));
                    // Without a range, min and max are written as empty strings and the loader
                    // falls back to 0 and 100; precision becomes 0 and the tick count 11.
                    settings.Add(new XElement("MinValue", gauge.Range?.Min.ToStringInvariant() ?? ""));
                    settings.Add(new XElement("MaxValue", gauge.Range?.Max.ToStringInvariant() ?? ""));
                    settings.Add(new XElement("Digits", -1));
                    settings.Add(new XElement("Precision", gauge.Range?.Precision ?? 0));
                    settings.Add(new XElement("TickCount", gauge.Range?.Ticks ?? 11));
                    settings.Add(new XElement("PinMinMax", gauge.PinMinMax));

                    if (gauge.Range != null)
                    {
                        if (gauge.Range.ReferenceValue.IsValid())
                        {
                            settings.Add(new XElement("ReferenceValue", gauge.Range.ReferenceValue.ToStringInvariant()));
                        }
                    }

                    if (gauge.Range != null)
                    {
                        int i = 1;
                        // Breakpoints are written as numbered pairs Color1/Range1, Color2/Range2
                        // and so on, with colors as ARGB integers. The loader reads pairs until
                        // the first missing number.
                        foreach (var (value, color) in gauge.Range.Breakpoints)
                        {
                            settings.Add(new XElement($"Color{i}", color.ToArgb()));
                            settings.Add(new XElement($"Range{i}", value.ToStringInvariant()));
                            ++i;
                        }
                    }

                    gaugeDoc.Root.Add(settings);
                }

                string text = gaugeDoc.ToString();
                File.WriteAllText(templatePath, text);
            }
        }

        /// <summary>
        /// Only acts when a device is connected. Gauges on CPU analog inputs 1 to 4 are rebound to
        /// the connected device's index and take the input's name from the available channel info,
        /// then Refresh repaints at once.
        /// </summary>
        public void UpdateAnalogNames()
        {
            var dev = DynoPortal.GetConnectedDeviceID();
            if ((int)dev != (int)default(DeviceID))
            {
                foreach (CLGauge gauge in Gauges)
                {
                    if (gauge.Range.Channel != null && gauge.Range.Channel.SourceType == SourceTypeID.CPU)
                    {
                        if (gauge.Range.Channel.SourceChannel == (uint)CPUChannelValueID.Analog1 ||
                            gauge.Range.Channel.SourceChannel == (uint)CPUChannelValueID.Analog2 ||
                            gauge.Range.Channel.SourceChannel == (uint)CPUChannelValueID.Analog3 ||
                            gauge.Range.Channel.SourceChannel == (uint)CPUChannelValueID.Analog4)
                        {
                            var id = new ChannelID(gauge.Range.Channel) { SourceIndex = dev.Index };
                            gauge.Range.Channel = id;
                            var info = ChannelManager.GetAvailableChannel(id)?.Info;
                            if (info != null)
                            {
                                gauge.Range.Name = info.Name;
                                gauge.RedrawBackground();
                            }
                        }
                    }
                }
                Refresh();
            }
        }

        /// <summary>
        /// The list is not cleared here. After ClearGauges the four indicators are put back first
        /// so they lie beneath the loaded gauges. Each GaugeSettings element becomes one gauge, and
        /// load-control markers are applied afterwards.
        /// </summary>
        public void LoadGaugeTemplate(string gaugeTemplatePath)
        {
            Gauges.Add(IndicatorGauges[0]);
            Gauges.Add(IndicatorGauges[1]);
            Gauges.Add(IndicatorGauges[2]);
            Gauges.Add(IndicatorGauges[3]);

            LoadControlSource source;
            double setpoint1, setpoint2;

            using (new OperationCulture(CultureInfo.InvariantCulture))
            {
                var gaugeText = File.ReadAllText(gaugeTemplatePath);
                // work records whether the text carried the schema namespace declarations. They
                // are removed before parsing so plain element names match. The flag is used again
                // when building digital gauges.
                bool work = gaugeText.Contains(@"xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns=""GaugeTemplateSchema""");
                XDocument gaugeDoc = XDocument.Parse(gaugeText.Replace(@"xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns=""GaugeTemplateSchema""", ""), LoadOptions.SetLineInfo);
                var gaugesSettings = gaugeDoc.Root.Elements();

                // Each gauge is loaded in its own try, so a bad element shows a message box and is
                // skipped while the rest still load. Required elements such as GaugeType,
                // GaugeBounds, Title1, Digits, Precision and TickCount cause that path when
                // missing.
                foreach (var element in gaugeDoc.Root.Elements("GaugeSettings"))
                {
                    try
                    {
                        ChannelID channelId = null;
                        var channelIdEle = element.Element("ChannelID");
                        if (channelIdEle != null)
                        {
                            // DeviceType is parsed as uint and narrowed to ushort before the cast
                            // to SourceTypeID; the FileIndex is always 0xFF.
                            var dt = (ushort)uint.Parse(channelIdEle.Element("DeviceType").Value);
                            var i = byte.Parse(channelIdEle.Element("Index").Value);
                            var ct = (ChannelTypeID)ushort.Parse(channelIdEle.Element("ChannelType").Value);
                            channelId = new ChannelID((SourceTypeID)dt, i, uint.Parse(channelIdEle.Element("DeviceChannel").Value), ct, 0xFF);
                        }

                        GaugeAddType gaugeType;
                        gaugeType = (GaugeAddType)int.Parse(element.Element("GaugeType").Value);

                        var bounds = element.Element("GaugeBounds");
                        var gaugeBounds = new RectangleF(
                            float.Parse(bounds.Element("Left").Value, CultureInfo.InvariantCulture),
                            float.Parse(bounds.Element("Top").Value, CultureInfo.InvariantCulture),
                            float.Parse(bounds.Element("Width").Value, CultureInfo.InvariantCulture),
                            float.Parse(bounds.Element("Height").Value, CultureInfo.InvariantCulture));
                        var title1 = element.Element("Title1").Value;
                        var title2 = element.Element("Title2").Value;
                        // Unparseable limits fall back to a unitless 0 and 100, which also covers
                        // the empty strings written for gauges without a range.
                        if (!DimensionedQuantity.TryParse(element.Element("MinValue").Value, out var min))
                        {
                            min = new DimensionedQuantity(0, (Unit)null);
                        }
                        if (!DimensionedQuantity.TryParse(element.Element("MaxValue").Value, out var max))
                        {
                            max = new DimensionedQuantity(100, (Unit)null);
                        }
                        var digits = int.Parse(element.Element("Digits").Value);
                        var precision = int.Parse(element.Element("Precision").Value);
                        // CautionRangeStart is optional; it only becomes a reference value for
                        // circular and half-circular gauges further down.
                        double warningRangeStart = double.NaN;
                        var warningRangeStartEle = element.Element("CautionRangeStart");
                        if (warningRangeStartEle != null)
                        {
                            warningRangeStart = double.Parse(warningRangeStartEle.Value, CultureInfo.InvariantCulture);
                        }
                        double dangerRangeStart = double.NaN;
                        var dangerRangeStartEle = element.Element("DangerRangeStart");
                        if (dangerRangeStartEle != null)
                        {
                            dangerRangeStart = double.Parse(dangerRangeStartEle.Value, CultureInfo.InvariantCulture);
                        }
                        var ticks = int.Parse(element.Element("TickCount").Value);
                        // Templates without PinMinMax load with pinning on.
                        var pinMinMax = true;
                        var pinMinMaxEle = element.Element("PinMinMax");
                        if (pinMinMaxEle != null)
                        {
                            pinMinMax = bool.Parse(pinMinMaxEle.Value);
                        }

                        var cols = new List<Tuple<Color, DimensionedQuantity>>();
                        Tuple<Color, DimensionedQuantity> last = null;
                        // The loop always tries i = 1 and then keeps going only while the previous
                        // number gave a pair. Example: Color1/Range1 and Color2/Range2 present but
                        // Color3 missing gives two breakpoints. An unparseable Range stops the
                        // loop at that number.
                        for (int i = 1; i == 1 || last != null; ++i)
                        {
                            last = null;
                            var cidEle = element.Element("Color" + i.ToString());
                            var ridEle = element.Element("Range" + i.ToString());
                            if (cidEle != null && ridEle != null)
                            {
                                Color color = Color.FromArgb(int.Parse(cidEle.Value));
                                // A stored alpha of 0 becomes 255, so a fully transparent color in
                                // the file loads as opaque with the same RGB.
                                if (color.A == 0)
                                {
                                    color = Color.FromArgb(255, color);
                                }
                                // System.Drawing.Color equality also compares the known-color
                                // state, so a color rebuilt from an int would not equal Color.Red.
                                // Swapping in the named static instance whose ARGB matches keeps
                                // such comparisons working and keeps the color's name.
                                foreach (var pinfo in typeof(Color).GetProperties(BindingFlags.Public | BindingFlags.Static))
                                {
                                    if (pinfo.PropertyType == typeof(Color))
                                    {
                                        var val = pinfo.GetValue(null);
                                        if (val is Color)
                                        {
                                            Color knownColor = (Color)val;
                                            if (color.ToArgb() == knownColor.ToArgb())
                                            {
                                                color = knownColor;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (!DimensionedQuantity.TryParse(ridEle.Value, out var range))
                                {
                                    break;
                                }
                                last = new Tuple<Color, DimensionedQuantity>(color, range);
                                cols.Add(last);
                            }
                        }
                        CLGauge gauge = null;

                        Unit unit = null;
                        // The unit comes from the user's selected unit for the channel's unit
                        // type. For USB channels the ID is replaced by an available USB channel
                        // with the same name; without a break, the last match in the list wins.
                        if (channelId != null)
                        {
                            var chaninfo = ChannelManager.GetSupportedChannelInfo(channelId);
                            if (chaninfo != null)
                            {
                                if (channelId.SourceType == SourceTypeID.USBChannel)
                                {
                                    foreach (var possibleChannel in ChannelManager.GetAvailibleChannelIDs(SourceTypeID.USBChannel))
                                    {
                                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(possibleChannel, out var info) &&
                                            info.Name == chaninfo.Name)
                                        {
                                            channelId = possibleChannel;
                                            chaninfo = info;
                                        }
                                    }
                                }
                                if (chaninfo.UnitId != null)
                                {
                                    unit = UnitsManager.GetSelectedUnit((UnitType)chaninfo.UnitId.GenericType);
                                }
                            }
                        }

                        // Unitless limits adopt the channel's selected unit, so numbers in the
                        // file are read as values in that unit.
                        if (min.StorageUnit == null && unit != null)
                        {
                            min = new DimensionedQuantity(min.Value, unit);
                        }
                        if (max.StorageUnit == null && unit != null)
                        {
                            max = new DimensionedQuantity(max.Value, unit);
                        }

                        var baseRange = new DisplayRange(title1, min, max, precision, channelId)
                        {
                            Ticks = ticks,
                        };

                        // The caution start becomes the reference value for circular and
                        // half-circular gauges, but a ReferenceValue element is applied after it
                        // and overrides it.
                        if (gaugeType == GaugeAddType.Circular ||
                            gaugeType == GaugeAddType.HalfCircular)
                        {
                            if (!double.IsNaN(warningRangeStart))
                            {
                                baseRange.ReferenceValue = new DimensionedQuantity(warningRangeStart, unit);
                            }
                        }

                        var refValueEle = element.Element("ReferenceValue");
                        if (refValueEle != null)
                        {
                            if (DimensionedQuantity.TryParse(refValueEle.Value, out var refval))
                            {
                                baseRange.ReferenceValue = refval;
                            }
                            else
                            {
                                Logger.Log($"Warning: Gauge template included invalid ReferenceValue dimensioned quantity: \"{refValueEle.Value}\"");
                            }
                        }

                        // Unitless breakpoint values get the same unit as the limits.
                        foreach (var color in cols)
                        {
                            var grange = color.Item2;
                            if (grange.StorageUnit == null && unit != null)
                            {
                                grange = new DimensionedQuantity(grange.Value, unit);
                            }
                            baseRange.Breakpoints.Add(new Breakpoint(grange, color.Item1));
                        }

                        // CircularWide, QuarterLeft and QuarterRight all build a CLCircularGauge.
                        // A type not listed leaves gauge null, and that element is skipped without
                        // a message.
                        switch (gaugeType)
                        {
                            case GaugeAddType.Graph:
                                {
                                    gauge = new CLGraphGauge(this) { Range = baseRange };
                                }
                                break;
                            case GaugeAddType.HalfCircular:
                                {
                                    gauge = new CLHalfCircularGauge(this) { Range = baseRange };
                                }
                                break;
                            case GaugeAddType.Circular:
                            case GaugeAddType.CircularWide:
                            case GaugeAddType.QuarterLeft:
                            case GaugeAddType.QuarterRight:
                                {
                                    gauge = new CLCircularGauge(this) { Range = baseRange };
                                }
                                break;
                            case GaugeAddType.LinearHorizontal:
                            case GaugeAddType.LinearVertical:
                                {
                                    gauge = new CLLinearGauge(this) { Range = baseRange };
                                }
                                break;
                            case GaugeAddType.Digital:
                                {
                                    var digiGauge = new CLDigitalGauge(this);
                                    // When the namespace declarations were present, the first
                                    // breakpoint of a digital gauge keeps its value but is turned
                                    // white.
                                    if (work && baseRange.Breakpoints.Count > 0)
                                    {
                                        baseRange.Breakpoints[0] = new Breakpoint(baseRange.Breakpoints[0].Value, Color.White);
                                    }
                                    digiGauge.Range = baseRange;
                                    gauge = digiGauge;
                                }
                                break;
                            case GaugeAddType.StateIndicator:
                                {
                                    var ledGauge = new CLLedGauge(this);
                                    for (int i = 0; i < baseRange.Breakpoints.Count; ++i)
                                    {
                                        // Each breakpoint color is mapped to the LED image with
                                        // the same ARGB. Unmatched colors fall back by position:
                                        // green, orange and red for the first three, white for the
                                        // rest.
                                        var img = CLLedGauge.LedImages.FirstOrDefault((k) => k.Key.ToArgb() == baseRange.Breakpoints[i].Color.ToArgb()).Value;
                                        if (img == null)
                                        {
                                            if (i == 0) img = CLLedGauge.Green;
                                            else if (i == 1) img = CLLedGauge.Orange;
                                            else if (i == 2) img = CLLedGauge.Red;
                                            else img = CLLedGauge.White;
                                        }
                                        baseRange.Breakpoints[i] = new Breakpoint(baseRange.Breakpoints[i].Value, img.Color);
                                    }
                                    ledGauge.Range = baseRange;
                                    gauge = ledGauge;
                                }
                                break;
                        }

                        if (gauge != null)
                        {
                            // Non-digital AFR gauges get their range from the current air-fuel
                            // type, which replaces the min, max and ticks read from the template.
                            if (CheckIfAfrGauge(gauge) && !(gauge is CLDigitalGauge))
                            {
                                AutosetAfrGauge(gauge, ChannelManager.AirFuelType);
                            }

                            // Bounds become pixels for the current panel size. The location is set
                            // first, then the size is clamped to the gauge's MinSize; PinMinMax is
                            // set before Size.
                            gaugeBounds = FromRelative(gaugeBounds);
                            gauge.Location = gaugeBounds.Location;
                            var minSize = gauge.MinSize;
                            if (gaugeBounds.Width < minSize.Width)
                            {
                                gaugeBounds.Width = minSize.Width;
                            }
                            if (gaugeBounds.Height < minSize.Height)
                            {
                                gaugeBounds.Height = minSize.Height;
                            }
                            gauge.PinMinMax = pinMinMax;
                            gauge.Size = gaugeBounds.Size;
                            gauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                            Gauges.Add(gauge);
                        }
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(FindForm(), "Error loading gauge: " + ex.Message);
                    }
                }

                // Run after all gauges exist so analog gauges get the connected device's names.
                UpdateAnalogNames();
            }
            // The current load-control state is read now and applied through a queued call, after
            // the new gauges are in the list.
            LoadManager.GetLoadControl(out source, out setpoint1, out setpoint2);
            Antifreeze.AutoBeginInvoke_Async(() =>
            {
                UpdateGaugeLoadControlInfo(source, setpoint1, setpoint2);
            });
        }

        /// <summary>
        /// Redraws every gauge background in one batch, so the repaint requests from all gauges
        /// become a single invalidation.
        /// </summary>
        public void UpdateUnits()
        {
            BeginUpdate();

            foreach (var gauge in Gauges)
            {
                gauge.RedrawBackground();
            }

            EndUpdate();
        }

        /// <summary>
        /// A snapshot is taken before the list is cleared so the gauges can still be disposed
        /// afterwards. Gauges waiting for undo are disposed too, which ends undo. Indicators are
        /// removed from the list but not disposed, so AddIndicatorGauges or LoadGaugeTemplate can
        /// put them back.
        /// </summary>
        public void ClearGauges()
        {
            var oldgauges = Gauges.ToArray();
            Gauges.Clear();
            while (deletedGauges.Count > 0)
            {
                deletedGauges.Pop()?.Dispose();
            }
            SelectedGauge = null;
            foreach (var gauge in oldgauges)
            {
                if (!IndicatorGauges.Contains(gauge))
                {
                    gauge.Dispose();
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Each missing indicator is appended at the end, so indicators added here are drawn above
        /// the existing gauges, unlike the constructor, which puts them first. Ones already in the
        /// list are not added twice.
        /// </summary>
        public void AddIndicatorGauges()
        {
            if (!Gauges.Any((g) => g == IndicatorGauges[0]))
            {
                Gauges.Add(IndicatorGauges[0]);
            }

            if (!Gauges.Any((g) => g == IndicatorGauges[1]))
            {
                Gauges.Add(IndicatorGauges[1]);
            }

            if (!Gauges.Any((g) => g == IndicatorGauges[2]))
            {
                Gauges.Add(IndicatorGauges[2]);
            }

            if (!Gauges.Any((g) => g == IndicatorGauges[3]))
            {
                Gauges.Add(IndicatorGauges[3]);
            }
        }
        #endregion

        public void HidePopupMenu()
        {

        }

        /// <summary>
        /// Start time is set to DateTime.MaxValue as a marker; the first tick replaces it with the
        /// real time, so the sweep's duration counts from the first update pass and not from this
        /// call. While the sweep runs, live channel values are ignored.
        /// </summary>
        public void BeginNeedleSweep(TimeSpan duration)
        {
            NeedleSweepDuration = duration;
            NeedSweepStart = DateTime.MaxValue;
            PerformingNeedleSweep = true;
        }
        public bool PerformingNeedleSweep { get; private set; } = false;
        DateTime NeedSweepStart { get; set; }

        /// <summary>
        /// Runs on every timer tick. It keeps the warning area repainting, then, subject to the FPS
        /// throttle, gives each gauge with a range a value: a sweep position, the logging state for
        /// the sampling LED, or the channel sample, with NaN when no usable sample exists.
        /// </summary>
        private void timerGaugeUpdates_Tick(object sender, EventArgs e)
        {
            // Invalidated on every tick while warnings are active, so the urgent-error blink and
            // the overlay stay current even when no gauge changes.
            if (AnyErrorsActive)
            {
                Invalidate(GetWarningPanelRect());
            }
            bool sweepComplete = false;
            // Example: FPS 30 gives a minimum gap of 33.3 ms between passes; at 45 or more the
            // time check is skipped.
            if (FPS >= 45 || HighAccuracyTimer.Now - lastGaugeUpdateTime >= TimeSpan.FromMilliseconds(1000f / FPS))
            {
                lastGaugeUpdateTime = HighAccuracyTimer.Now;
                // All value changes in this pass are merged into one invalidation, and the finally
                // makes sure the batch is closed even if a gauge throws.
                BeginUpdate();
                try
                {
                    foreach (CLGauge gauge in Gauges)
                    {
                        if (gauge.Range != null)
                        {
                            // update all gauges to their latest values for next draw
                            if (PerformingNeedleSweep)
                            {
                                if (NeedSweepStart == DateTime.MaxValue)
                                {
                                    NeedSweepStart = HighAccuracyTimer.Now;
                                }

                                var min = gauge.Range.Min.AsSelectedUnit;
                                var max = gauge.Range.Max.AsSelectedUnit;

                                // An empty span would make the sweep useless, so the maximum is
                                // pushed 100 above the minimum.
                                if (min == max)
                                {
                                    max = min + 100;
                                }

                                // The phase runs from 0 to 1 over the sweep and is folded into a
                                // triangle: up during the first half and down during the second.
                                // With a 2000 ms sweep, 500 ms gives 0.25, then 0.5 after scaling,
                                // so the needle is halfway up; 1500 ms folds to 0.25 and also
                                // shows halfway, on the way down.
                                var phase = (HighAccuracyTimer.Now - NeedSweepStart).TotalMilliseconds / NeedleSweepDuration.TotalMilliseconds;
                                if (phase <= 1)
                                {
                                    if (!(phase < 0.5))
                                    {
                                        phase = 1 - phase;
                                    }

                                    phase %= 0.5;
                                    phase *= 1 / 0.5;

                                    var val = (max - min) * phase + min;
                                    val = Math.Min(max, val);
                                    val = Math.Max(min, val);

                                    var dimq = new DimensionedQuantity(
                                        val,
                                        gauge.GetSelectedUnit());
                                    gauge.Value = dimq;
                                }
                                else
                                {
                                    gauge.Value = new DimensionedQuantity(min, gauge.GetSelectedUnit());
                                    sweepComplete = true;
                                }
                            }
                            else if (gauge is CLSquareSamplingLed)
                            {
                                // Shows 1 while ChannelManager.Logging is true and 0 otherwise.
                                gauge.Value = new DimensionedQuantity(ChannelManager.Logging ? 1 : 0, (Unit)null);
                            }
                            else
                            {
                                // For an available channel, the channel is activated under this
                                // panel's lease on first use, then its latest sample is read.
                                var id = gauge.Range.Channel;
                                if (id.IsAvailable())
                                {
                                    if (!ChannelManager.IsActivated(gaugeLease, id))
                                    {
                                        ChannelManager.Activate(gaugeLease, id);
                                    }
                                    var sample = default(Sample);
                                    if (ChannelManager.TryGetChannelLatestSample(id, 0, out sample))
                                    {
                                        var offset = 0;
                                        // With a delay over 1 ms, the value from the buffered
                                        // history at now minus the delay replaces the latest
                                        // sample, in the selected unit for the sample's unit type.
                                        // It is used only when valid, and the delay is then added
                                        // to the timeout because that sample is older by that
                                        // much. Errors are logged and the latest sample is kept.
                                        if (GaugeSmoothingDelay.TotalMilliseconds > 1) // only offset if smoothing delay is more than 1ms
                                        {
                                            try
                                            {
                                                var start = HighAccuracyTimer.Now - GaugeSmoothingDelay;
                                                var val = ChannelManager.GetBufferedChannelValueAtTime(id, start);
                                                Unit unit = null;
                                                if (sample != null && sample.UnitId != null)
                                                {
                                                    unit = UnitsManager.GetSelectedUnit((UnitType)sample.UnitId.GenericType);
                                                }
                                                var delayedSample = new Sample(val, unit != null ? unit.Id : null, start);
                                                if (delayedSample.IsValid())
                                                {
                                                    sample = delayedSample;
                                                    offset = (int)GaugeSmoothingDelay.TotalMilliseconds;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Logger.Log(ex, $"Error getting sample at time, ID: {id}");
                                            }
                                        }
                                        // CPU channels use their own timeout. The timeout grows by
                                        // the delay offset and is never below the minimum. A
                                        // sample older than the timeout, or an invalid one, shows
                                        // NaN so the gauge shows no stale value.
                                        var timeout = ChannelManager.DefaultGaugeTimeoutMillis;
                                        if (id.SourceType == SourceTypeID.CPU)
                                        {
                                            timeout = ChannelManager.CPUGaugeTimeoutMillis;
                                        }
                                        timeout += offset;

                                        if (timeout < ChannelManager.MinGaugeTimeoutMillis) timeout = ChannelManager.MinGaugeTimeoutMillis;
                                        if (sample.IsValid() && sample.AgeMillis < timeout)
                                        {
                                            DimensionedQuantity dimq = new DimensionedQuantity(sample.UnconvertedValue,
                                                sample.UnitId);
                                            gauge.Value = dimq;
                                        }
                                        else
                                        {
                                            gauge.Value = new DimensionedQuantity(double.NaN, gauge.Range?.Min.StorageUnit);
                                        }
                                    }
                                    else
                                    {
                                        gauge.Value = new DimensionedQuantity(double.NaN, gauge.Range?.Min.StorageUnit);
                                    }
                                }
                                else
                                {
                                    // For an unavailable CPU channel, it is deactivated if active
                                    // and then rebound to the connected device's index, so it can
                                    // become available when that device is present. Other
                                    // unavailable channels only show NaN.
                                    if (id != null &&
                                        id.SourceType == SourceTypeID.CPU)
                                    {
                                        if (ChannelManager.IsActivated(id))
                                        {
                                            ChannelManager.Deactivate(gaugeLease, id);
                                        }
                                        var dynoId = DynoPortal.GetConnectedDeviceID();
                                        id = new ChannelID(id) { SourceIndex = dynoId.Index };
                                        gauge.Range.Channel = id;
                                    }
                                    gauge.Value = new DimensionedQuantity(double.NaN, gauge.Range?.Min.StorageUnit);
                                }
                            }
                        }
                    }

                    // Every gauge shares one start time, so all finish together; the flag is
                    // cleared once, after the whole list has been updated.
                    if (sweepComplete)
                    {
                        PerformingNeedleSweep = false;
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Choosing another gauge resets SelectedControlBox, so keyboard resizing does not carry a
        /// corner choice over to a different gauge.
        /// </summary>
        public CLGauge SelectedGauge
        {
            get
            {
                return _SelectedGauge;
            }
            set
            {
                if (_SelectedGauge != value)
                {
                    _SelectedGauge = value;
                    SelectedControlBox = ControlBox.None;
                }
            }
        }

        private CLGauge _SelectedGauge;

        public ControlBox SelectedControlBox { get; set; }
        private CLGauge HoveredGauge { get; set; }
        private bool isMouseDown = false;
        private GaugePanelHitInfo mouseDownHitInfo;

        /// <summary>
        /// End points of a snap guide. The default value, with both points at (0,0), means no guide
        /// is shown.
        /// </summary>
        struct SnapLine
        {
            public PointF P1 { get; set; }
            public PointF P2 { get; set; }
        }
        private SnapLine SnapLineHorizontal;
        private SnapLine SnapLineVertical;

        /// <summary>
        /// Distance in pixels within which an edge snaps to another gauge's edge.
        /// </summary>
        int snapRange = 10;

        /// <summary>
        /// The guide lies along the aligned edge and spans both rectangles. Example: left/right 100
        /// and 200 for the dragged gauge and 250 and 400 for the other give a line from 100 to 400
        /// at the dragged gauge's top.
        /// </summary>
        void SetTopSnapLine(RectangleF r1, RectangleF r2)
        {
            SnapLineHorizontal = new SnapLine()
            {
                P1 = new PointF(Math.Min(r1.Left, r2.Left), r1.Y),
                P2 = new PointF(Math.Max(r1.Right, r2.Right), r1.Y)
            };
        }
        void SetBottomSnapLine(RectangleF r1, RectangleF r2)
        {
            SnapLineHorizontal = new SnapLine()
            {
                P1 = new PointF(Math.Min(r1.Left, r2.Left), r1.Bottom),
                P2 = new PointF(Math.Max(r1.Right, r2.Right), r1.Bottom)
            };
        }
        void SetLeftSnapLine(RectangleF r1, RectangleF r2)
        {
            SnapLineVertical = new SnapLine()
            {
                P1 = new PointF(r1.Left, Math.Min(r1.Top, r2.Top)),
                P2 = new PointF(r1.Left, Math.Max(r1.Bottom, r2.Bottom))
            };
        }
        void SetRightSnapLine(RectangleF r1, RectangleF r2)
        {
            SnapLineVertical = new SnapLine()
            {
                P1 = new PointF(r1.Right, Math.Min(r1.Top, r2.Top)),
                P2 = new PointF(r1.Right, Math.Max(r1.Bottom, r2.Bottom))
            };
        }

        /// <summary>
        /// While moving, other gauges are checked in order of distance between top-left corners,
        /// and the first whose top or bottom lies within snapRange of the new top wins. The
        /// rectangle moves with its size unchanged. Example: a new top at 205 and another gauge's
        /// top at 200 snaps to 200. Holding exactly Ctrl turns snapping off.
        /// </summary>
        bool MoveSnapTop(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;

            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Rect.Top - newRect.Top) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Location.Y, newRect.Right, gauge.Rect.Top + newRect.Height);
                            SetTopSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Rect.Bottom - newRect.Top) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Rect.Bottom, newRect.Right, gauge.Rect.Bottom + newRect.Height);
                            SetTopSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Moves the gauge so its bottom meets another gauge's top (stacking above it) or lines up
        /// with its bottom, keeping its size.
        /// </summary>
        bool MoveSnapBottom(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;

            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Rect.Top - newRect.Bottom) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Rect.Top - newRect.Height, newRect.Right, gauge.Rect.Top);
                            SetBottomSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Rect.Bottom - newRect.Bottom) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Rect.Bottom - newRect.Height, newRect.Right, gauge.Rect.Bottom);
                            SetBottomSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Horizontal counterpart of MoveSnapTop: the new left edge snaps to another gauge's left
        /// edge or sits against its right edge.
        /// </summary>
        bool MoveSnapLeft(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;

            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Rect.Left - newRect.Left) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Rect.Left, newRect.Top, gauge.Rect.Left + newRect.Width, newRect.Bottom);
                            SetLeftSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Rect.Right - newRect.Left) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Rect.Right, newRect.Top, gauge.Rect.Right + newRect.Width, newRect.Bottom);
                            SetLeftSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// The new right edge snaps against another gauge's left edge or lines up with its right
        /// edge, keeping the width.
        /// </summary>
        bool MoveSnapRight(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;

            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Rect.Left - newRect.Right) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Rect.Left - newRect.Width, newRect.Top, gauge.Rect.Left, newRect.Bottom);
                            SetRightSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Rect.Right - newRect.Right) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Rect.Right - newRect.Width, newRect.Top, gauge.Rect.Right, newRect.Bottom);
                            SetRightSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Resize version: only the top edge moves and the bottom stays fixed, so the height
        /// changes. Example: a top at 195 next to a gauge whose bottom is 190 becomes 190, making
        /// the gauge 5 px taller.
        /// </summary>
        bool SizeSnapTop(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;
            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Location.Y - newRect.Y) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Location.Y, newRect.Right, newRect.Bottom);
                            SetTopSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Location.Y + gauge.Height - newRect.Y) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, gauge.Location.Y + gauge.Height, newRect.Right, newRect.Bottom);
                            SetTopSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Moves only the bottom edge onto another gauge's top or bottom; the top stays where it
        /// is.
        /// </summary>
        bool SizeSnapBottom(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;
            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Location.Y - (newRect.Y + newRect.Height)) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, newRect.Top, newRect.Right, gauge.Location.Y);
                            SetBottomSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Location.Y + gauge.Height - (newRect.Y + newRect.Height)) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, newRect.Y, newRect.Right, gauge.Location.Y + gauge.Height);
                            SetBottomSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Moves only the right edge onto another gauge's left or right edge; the left edge stays
        /// fixed.
        /// </summary>
        bool SizeSnapRight(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;
            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Location.X - (newRect.X + newRect.Width)) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, newRect.Top, gauge.Location.X, newRect.Bottom);
                            SetRightSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Location.X + gauge.Width - (newRect.X + newRect.Width)) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(newRect.Left, newRect.Y, gauge.Location.X + gauge.Width, newRect.Bottom);
                            SetRightSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// Moves only the left edge onto another gauge's left or right edge; the right edge stays
        /// fixed.
        /// </summary>
        bool SizeSnapLeft(ref RectangleF newRect, CLGauge currentGauge)
        {
            bool snapped = false;
            if (ModifierKeys != Keys.Control)
            {
                var location = newRect.Location;
                var closestFirst = Gauges.OrderBy((g) => Line.FindDistance(location, g.Location));
                foreach (var gauge in closestFirst)
                {
                    if (gauge != currentGauge)
                    {
                        if (Math.Abs(gauge.Location.X - newRect.X) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Location.X, newRect.Top, newRect.Right, newRect.Bottom);
                            SetLeftSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                        else if (Math.Abs(gauge.Location.X + gauge.Width - newRect.X) <= snapRange)
                        {
                            newRect = RectangleF.FromLTRB(gauge.Location.X + gauge.Width, newRect.Y, newRect.Right, newRect.Bottom);
                            SetLeftSnapLine(newRect, gauge.Rect);
                            snapped = true;
                            break;
                        }
                    }
                }
            }
            return snapped;
        }

        /// <summary>
        /// The pressed gauge always gets the move event in its own coordinates, and the hovered
        /// gauge is updated for OnPaint. In edit mode, a press on empty space drives the rubber
        /// band, and a press on a gauge's outer region moves it or resizes it from a corner box.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            GaugePanelHitInfo info = this.CalcHitInfo(e.Location);
            if (mouseDownHitInfo != null && mouseDownHitInfo.Gauge != null)
            {
                MouseEventArgs ngea = new MouseEventArgs(e.Button, e.Clicks, (int)(e.X - mouseDownHitInfo.Gauge.Location.X), (int)(e.Y - mouseDownHitInfo.Gauge.Location.Y), e.Delta);
                mouseDownHitInfo.Gauge.OnMouseMoved(this, ngea);
            }
            HoveredGauge = info.Gauge;
            if (isMouseDown && EditMode && mouseDownHitInfo.Gauge == null)
            {
                if (EditMode)
                {
                    // The rectangle is normalised so dragging up or left still gives a positive
                    // size. Example: pressing at (300,200) and moving to (250,260) gives X 250, Y
                    // 200, width 50, height 60.
                    var dragRect = RectangleF.FromLTRB(MouseDownLocation.X, MouseDownLocation.Y, e.X, e.Y);
                    if (dragRect.Width < 0)
                    {
                        dragRect.X += dragRect.Width;
                        dragRect.Width = Math.Abs(dragRect.Width);
                    }
                    if (dragRect.Height < 0)
                    {
                        dragRect.Y += dragRect.Height;
                        dragRect.Height = Math.Abs(dragRect.Height);
                    }
                    if (dragRect.Width > 0 && dragRect.Height > 0)
                    {
                        DragArea = dragRect;
                    }
                    else
                    {
                        DragArea = RectangleF.Empty;
                    }
                    this.Invalidate();
                }
            }
            else if (isMouseDown && EditMode && SelectedGauge != null && mouseDownHitInfo != null && mouseDownHitInfo.HitType == GaugeHitType.Gauge)
            {
                // The new position is the rectangle captured at mouse down plus the pointer's
                // movement since then (current offset minus the offset at press). Example: a gauge
                // at (100,100) pressed at (120,130) and dragged to (150,170) moves to (130,140).
                // Working from the captured rectangle keeps rounding from adding up over many
                // moves.
                var boxOffset = CalcBoxOffset(mouseDownHitInfo.ControlBoxInfo.GaugeRect, e.Location);
                var offset = mouseDownHitInfo.HitOffset;
                var newRect = RectangleF.Empty;
                switch (mouseDownHitInfo.ControlBox)
                {
                    case ControlBox.None:
                        {
                            var newPos = new PointF(
                                mouseDownHitInfo.ControlBoxInfo.GaugeRect.X + boxOffset.Width - mouseDownHitInfo.HitOffset.Width,
                                mouseDownHitInfo.ControlBoxInfo.GaugeRect.Y + boxOffset.Height - mouseDownHitInfo.HitOffset.Height);
                            newRect = new RectangleF(newPos, mouseDownHitInfo.Gauge.Size);
                            // Top snapping is tried first. When it fails the guide is cleared and
                            // bottom snapping is tried, and the left/right pair works the same
                            // way. Each successful helper sets its own guide.
                            if (!MoveSnapTop(ref newRect, mouseDownHitInfo.Gauge))
                            {
                                SnapLineHorizontal = new SnapLine();
                                if (!MoveSnapBottom(ref newRect, mouseDownHitInfo.Gauge))
                                {
                                    SnapLineHorizontal = new SnapLine();
                                }
                            }
                            if (!MoveSnapLeft(ref newRect, mouseDownHitInfo.Gauge))
                            {
                                SnapLineVertical = new SnapLine();
                                if (!MoveSnapRight(ref newRect, mouseDownHitInfo.Gauge))
                                {
                                    SnapLineVertical = new SnapLine();
                                }
                            }
                            Invalidate();
                        }
                        break;
                    // Corner resizing moves only the dragged corner by the pointer's movement,
                    // keeps the opposite corner fixed, and then snaps the two edges that moved.
                    case ControlBox.TopLeft:
                        newRect = RectangleF.FromLTRB(
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Left + boxOffset.Width - offset.Width,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Top + boxOffset.Height - offset.Height,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Right,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Bottom);
                        if (!SizeSnapTop(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineHorizontal = new SnapLine();
                        }
                        if (!SizeSnapLeft(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineVertical = new SnapLine();
                        }
                        break;
                    case ControlBox.TopRight:
                        newRect = RectangleF.FromLTRB(
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Left,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Top + boxOffset.Height - offset.Height,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Right + boxOffset.Width - offset.Width,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Bottom);
                        if (!SizeSnapTop(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineHorizontal = new SnapLine();
                        }
                        if (!SizeSnapRight(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineVertical = new SnapLine();
                        }
                        break;
                    case ControlBox.BottomLeft:
                        newRect = RectangleF.FromLTRB(
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Left + boxOffset.Width - offset.Width,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Top,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Right,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Bottom + boxOffset.Height - offset.Height);
                        if (!SizeSnapBottom(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineHorizontal = new SnapLine();
                        }
                        if (!SizeSnapLeft(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineVertical = new SnapLine();
                        }
                        break;
                    case ControlBox.BottomRight:
                        newRect = RectangleF.FromLTRB(
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Left,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Top,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Right + boxOffset.Width - offset.Width,
                            mouseDownHitInfo.ControlBoxInfo.GaugeRect.Bottom + boxOffset.Height - offset.Height);
                        if (!SizeSnapBottom(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineHorizontal = new SnapLine();
                        }
                        if (!SizeSnapRight(ref newRect, mouseDownHitInfo.Gauge))
                        {
                            SnapLineVertical = new SnapLine();
                        }
                        break;
                    default:
                        break;
                }
                // RectangleF.IsEmpty is true when width or height is zero or negative, so dragging
                // a corner past the opposite one applies nothing. The size is clamped to MinSize
                // but the location is not, so when shrinking from a left or top corner the gauge
                // keeps moving while its size stays at the minimum.
                if (!newRect.IsEmpty)
                {
                    mouseDownHitInfo.Gauge.Location = newRect.Location;
                    var minSize = mouseDownHitInfo.Gauge.MinSize;
                    var size = newRect.Size;
                    if (size.Width < minSize.Width) size.Width = minSize.Width;
                    if (size.Height < minSize.Height) size.Height = minSize.Height;
                    mouseDownHitInfo.Gauge.Size = size;
                    Invalidate();
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Creates a gauge of the requested kind with a size of at least 30x30, an unbound "Title
        /// 1" range from 0 to 100, and appends it on top with its RangeClicked handler. Graph and
        /// circular kinds get 11 ticks; linear, digital and LED get 7 plus one default breakpoint.
        /// A kind not listed returns null.
        /// </summary>
        CLGauge AddGauge(GaugeAddType type, RectangleF rect)
        {
            CLGauge gauge = null;
            if (rect.Width < 30) rect.Width = 30;
            if (rect.Height < 30) rect.Height = 30;
            switch (type)
            {
                case GaugeAddType.Graph:
                    {
                        CLGraphGauge graphGauge = new CLGraphGauge(this);
                        graphGauge.Location = rect.Location;
                        graphGauge.Width = rect.Width;
                        graphGauge.Height = rect.Height;
                        var r = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 11 };
                        graphGauge.Range = r;
                        graphGauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                        Gauges.Add(graphGauge);
                        Invalidate();
                        gauge = graphGauge;
                    }
                    break;
                case GaugeAddType.Circular:
                case GaugeAddType.CircularWide:
                case GaugeAddType.HalfCircular:
                case GaugeAddType.QuarterLeft:
                case GaugeAddType.QuarterRight:
                    {
                        CLGauge circGauge = null;
                        if (type == GaugeAddType.HalfCircular)
                        {
                            circGauge = new CLHalfCircularGauge(this);
                        }
                        else
                        {
                            circGauge = new CLCircularGauge(this);
                        }
                        circGauge.Location = rect.Location;
                        circGauge.Width = rect.Width;
                        circGauge.Height = rect.Height;
                        var r = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 11 };
                        circGauge.Range = r;
                        circGauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                        Gauges.Add(circGauge);
                        Invalidate();
                        gauge = circGauge;
                    }
                    break;
                case GaugeAddType.LinearHorizontal:
                case GaugeAddType.LinearVertical:
                    {
                        CLLinearGauge linGauge = new CLLinearGauge(this);
                        linGauge.Location = rect.Location;
                        linGauge.Width = rect.Width;
                        linGauge.Height = rect.Height;
                        var r = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 7 };
                        r.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(), Color.LawnGreen));
                        linGauge.Range = r;
                        linGauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                        Gauges.Add(linGauge);
                        Invalidate();
                        gauge = linGauge;
                    }
                    break;
                case GaugeAddType.Digital:
                    {
                        var digiGauge = new CLDigitalGauge(this);
                        digiGauge.Location = rect.Location;
                        digiGauge.Width = rect.Width;
                        digiGauge.Height = rect.Height;
                        var r = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 7 };
                        r.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(), Color.White));
                        digiGauge.Range = r;
                        digiGauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                        Gauges.Add(digiGauge);
                        Invalidate();
                        gauge = digiGauge;
                    }
                    break;
                case GaugeAddType.StateIndicator:
                    {
                        var ledGauge = new CLLedGauge(this);
                        ledGauge.Location = rect.Location;
                        ledGauge.Width = rect.Width;
                        ledGauge.Height = rect.Height;
                        var r = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 7 };
                        r.Breakpoints.Add(new Breakpoint(new DimensionedQuantity(), CLLedGauge.Green.Color));
                        ledGauge.Range = r;
                        ledGauge.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                        Gauges.Add(ledGauge);
                        Invalidate();
                        gauge = ledGauge;
                    }
                    break;
            }
            return gauge;
        }

        /// <summary>
        /// True when the load manager ties the drums together, and also when fewer than two drums
        /// have a positive mass in the dyno data file. Any exception while reading the file is
        /// logged and the result stays false.
        /// </summary>
        bool AllDrumsTiedTogether
        {
            get
            {
                bool allDrumsTied = LoadManager.TieDrumsTogether;
                if (!allDrumsTied) //This is done for LTR mode change
                {
                    try
                    {
                        var df = DynoPortal.GetDataFile(false);
                        int numDrumsInstalled = 0;
                        var drum1Config = DynoPortal.GetDrum1Config(df);
                        var drum2Config = DynoPortal.GetDrum2Config(df);
                        if (drum1Config != null && drum1Config.DrumMass > 0) ++numDrumsInstalled;
                        if (drum2Config.DrumMass > 0) ++numDrumsInstalled;
                        if (numDrumsInstalled < 2) allDrumsTied = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Error reading dyno datafile.");
                    }
                }
                return allDrumsTied;
            }
        }
        /// <summary>
        /// Names for the drum 0 and drum 1 channels, used to decide whether a gauge shows set point
        /// 1 or set point 2.
        /// </summary>
        static readonly CPUChannelValueID TORQUE_CHAN_DRUM_0 = CPUChannelValueID.DrumTorqueStar;
        static readonly CPUChannelValueID TORQUE_CHAN_DRUM_1 = CPUChannelValueID.DrumTorquePort;
        static readonly CPUChannelValueID BRAKE_DUTY_CHAN_DRUM_0_STARBOARD = CPUChannelValueID.DSetStarboardDrumBrakeDuty;
        static readonly CPUChannelValueID BRAKE_DUTY_CHAN_DRUM_0_PORT = CPUChannelValueID.DSetPortDrumBrakeDuty;
        static readonly CPUChannelValueID BRAKE_DUTY_CHAN_DRUM_1_STARBOARD = CPUChannelValueID.DSetStarboardHighSpeedDrumBrakeDuty;
        static readonly CPUChannelValueID BRAKE_DUTY_CHAN_DRUM_1_PORT = CPUChannelValueID.DSetPortHighSpeedDrumBrakeDuty;

        /// <summary>
        /// Every gauge's set-point marker is cleared first, then turned on again only for gauges on
        /// the CPU channel that belongs to the active load-control source. Drum 0 and combined
        /// channels show set point 1 and drum 1 channels show set point 2, in the selected unit for
        /// that quantity; brake duty values are unitless.
        /// </summary>
        public void UpdateGaugeLoadControlInfo(LoadControlSource lcSource, double setPoint1, double setPoint2)
        {
            // The property is evaluated and its result discarded.
            _ = AllDrumsTiedTogether;

            foreach (var gauge in Gauges)
            {
                gauge.SetPointIndicatorEnabled = false;
                if (gauge.Range != null)
                {
                    var id = gauge.Range.Channel;
                    if (id != null && id.SourceType == SourceTypeID.CPU)
                    {
                        var CPUId = (CPUChannelValueID)id.SourceChannel;

                        switch (lcSource)
                        {
                            case LoadControlSource.Torque:
                                {
                                    if (CPUId == TORQUE_CHAN_DRUM_0)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint1, UnitsManager.GetSelectedUnit(UnitType.Torque));
                                        continue;
                                    }
                                    if (CPUId == TORQUE_CHAN_DRUM_1)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint2, UnitsManager.GetSelectedUnit(UnitType.Torque));
                                        continue;
                                    }
                                }
                                break;
                            case LoadControlSource.Speed:
                                {
                                    if (id.SourceChannel == (uint)CPUChannelValueID.RollerSpeed)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint1, UnitsManager.GetSelectedUnit(UnitType.Speed));
                                    }
                                }
                                break;
                            case LoadControlSource.Power:
                                {
                                    if (CPUId == (CPUChannelValueID.CorruptDrumPowerStar) || CPUId == (CPUChannelValueID.CorruptDrumPower))
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint1, UnitsManager.GetSelectedUnit(UnitType.Power));
                                        continue;
                                    }
                                    if (CPUId == CPUChannelValueID.CorruptDrumPowerPort)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint2, UnitsManager.GetSelectedUnit(UnitType.Power));
                                        continue;
                                    }
                                }
                                break;
                            case LoadControlSource.Force:
                                {
                                    if (CPUId == CPUChannelValueID.RollerForce || CPUId == CPUChannelValueID.RollerForceStar)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint1, UnitsManager.GetSelectedUnit(UnitType.Force));
                                        continue;
                                    }
                                    if (CPUId == CPUChannelValueID.RollerForcePort)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint2, UnitsManager.GetSelectedUnit(UnitType.Force));
                                    }
                                }
                                break;
                            case LoadControlSource.BrakingDuty:
                            case LoadControlSource.Thermal:
                                {
                                    if (CPUId == BRAKE_DUTY_CHAN_DRUM_0_PORT || CPUId == BRAKE_DUTY_CHAN_DRUM_0_STARBOARD)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint1, (Unit)null);
                                    }
                                    else if (CPUId == BRAKE_DUTY_CHAN_DRUM_1_PORT || CPUId == BRAKE_DUTY_CHAN_DRUM_1_STARBOARD)
                                    {
                                        gauge.SetPointIndicatorEnabled = true;
                                        gauge.SetPointIndicatorValue = new DimensionedQuantity(setPoint2, (Unit)null);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A click on a gauge's range becomes a new set point for the active load-control source,
        /// rounded to the load manager's increment. Which set points change depends on the clicked
        /// channel and on whether the drums act together; the write runs on the thread pool and its
        /// errors are logged.
        /// </summary>
        private async void Gauge_RangeClicked(object sender, RangeClickEventArgs e)
        {
            var tiedTogether = AllDrumsTiedTogether;

            var id = e.ClickedGauge.Range.Channel;
            if (id != null && id.SourceType == SourceTypeID.CPU)
            {
                var CPUId = (CPUChannelValueID)id.SourceChannel;

                LoadControlState state = LcState;
                if (state != null)
                {
                    var lcSource = state.LCSource;
                    var setPoint1 = state.SetPoint1;
                    var setPoint2 = state.SetPoint2;
                    var incr = LoadManager.LCIncrement;
                    double newPoint = e.ClickedValue.AsSelectedUnit;
                    // Rounds to the nearest increment by adding half a step and truncating.
                    // Example: increment 5 and a click at 12.4 give (12.4 + 2.5) / 5 = 2.98,
                    // truncated to 2, so 10; a click at 13 gives 3.1, so 15.
                    newPoint = (int)((newPoint + incr / 2) / incr) * incr;
                    bool write = false;
                    switch (lcSource)
                    {
                        case LoadControlSource.Torque:

                            // With the drums tied, a click on either drum's torque gauge sets both
                            // set points; otherwise each drum's gauge sets only its own. The
                            // single & evaluates both sides but gives the same result as &&.
                            if (((CPUId == (TORQUE_CHAN_DRUM_1)) || (CPUId == (TORQUE_CHAN_DRUM_0))) & tiedTogether)
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                    setPoint2 = newPoint;
                                }
                            }
                            else if (((CPUId == (TORQUE_CHAN_DRUM_0))) & !tiedTogether)
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                }
                            }
                            else if (((CPUId == (TORQUE_CHAN_DRUM_1))) & !tiedTogether)
                            {
                                {
                                    write = true;
                                    setPoint2 = newPoint;
                                }
                            }
                            break;
                        // Speed, power and force clicks always set both set points to the same
                        // value, whatever the drum state.
                        case LoadControlSource.Speed:
                            if (id.SourceChannel == (uint)CPUChannelValueID.RollerSpeed)
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                    setPoint2 = newPoint;
                                }
                            }
                            break;
                        case LoadControlSource.Power:
                            if (((CPUId == (CPUChannelValueID.CorruptDrumPowerStar)) || (CPUId == (CPUChannelValueID.CorruptDrumPower)) || (CPUId == (CPUChannelValueID.CorruptDrumPowerPort))))
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                    setPoint2 = newPoint;
                                }
                            }
                            break;
                        case LoadControlSource.Force:
                            if (((CPUId == (CPUChannelValueID.RollerForce)) || (CPUId == (CPUChannelValueID.RollerForceStar)) || (CPUId == (CPUChannelValueID.RollerForcePort))))
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                    setPoint2 = newPoint;
                                }
                            }
                            break;
                        // Brake duty and thermal follow the torque rule: both set points when
                        // tied, otherwise drum 0 channels set the first and drum 1 channels the
                        // second.
                        case LoadControlSource.BrakingDuty:
                        case LoadControlSource.Thermal:
                            if (((CPUId == (BRAKE_DUTY_CHAN_DRUM_0_STARBOARD)) || (CPUId == (BRAKE_DUTY_CHAN_DRUM_1_STARBOARD)) || (CPUId == (BRAKE_DUTY_CHAN_DRUM_0_PORT)) || (CPUId == (BRAKE_DUTY_CHAN_DRUM_1_PORT))) & tiedTogether)
                            {
                                {
                                    write = true;
                                    setPoint1 = newPoint;
                                    setPoint2 = newPoint;
                                }
                            }
                            else
                            {
                                {
                                    if (((CPUId == (BRAKE_DUTY_CHAN_DRUM_0_PORT)) || (CPUId == (BRAKE_DUTY_CHAN_DRUM_0_STARBOARD))))
                                    {
                                        if (!tiedTogether)
                                        {
                                            write = true;
                                            setPoint1 = newPoint;
                                        }
                                    }
                                }

                                if (((CPUId == (BRAKE_DUTY_CHAN_DRUM_1_PORT)) || (CPUId == (BRAKE_DUTY_CHAN_DRUM_1_STARBOARD))))
                                {
                                    if (!tiedTogether)
                                    {
                                        write = true;
                                        setPoint2 = newPoint;
                                    }
                                }
                            }
                            break;
                    }

                    // LcState is not changed here; the markers move when the load manager raises
                    // LoadControlChanged for the new values.
                    if (write)
                    {
                        await Task.Run(() =>
                        {
                            try
                            {
                                LoadManager.SetLoadControl(lcSource, setPoint1, setPoint2);
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ex, "Error setting load control.");
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Rubber-band rectangle in client coordinates; empty means nothing is drawn.
        /// </summary>
        private RectangleF DragArea { get; set; }

        /// <summary>
        /// A release at the exact press point on a gauge in edit mode selects the corner box under
        /// the pointer, or none. The release is then passed to the gauge in its coordinates. A
        /// release after dragging on empty space in edit mode creates a GaugeAddType gauge when
        /// both sides exceed 40 px and selects it, and the press state is reset.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (mouseDownHitInfo != null && mouseDownHitInfo.Gauge != null)
            {
                if (EditMode)
                {
                    if (MouseDownLocation.X == e.X && MouseDownLocation.Y == e.Y)
                    {
                        SelectedControlBox = mouseDownHitInfo.ControlBox;
                    }
                }
                MouseEventArgs mea = new MouseEventArgs(e.Button, e.Clicks, (int)(e.X - mouseDownHitInfo.Gauge.Location.X), (int)(e.Y - mouseDownHitInfo.Gauge.Location.Y), e.Delta);
                mouseDownHitInfo.Gauge.OnMouseUp(this, mea);
            }
            if (mouseDownHitInfo != null && mouseDownHitInfo.Gauge == null && EditMode)
            {
                if (DragArea.Width > 40 && DragArea.Height > 40)
                {
                    CLGauge gauge = AddGauge(GaugeAddType, DragArea);
                    SelectedGauge = gauge;
                }
            }
            mouseDownHitInfo = null;
            isMouseDown = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Control boxes are 20 px squares inside the gauge's four corners. Example: a gauge at
        /// (100,100) sized 200x150 has boxes at (100,100), (280,100), (100,230) and (280,230).
        /// </summary>
        GaugeEditBoxInfo CalcGaugeEditBox(CLGauge gauge)
        {
            int controlBoxSize = 20;
            RectangleF gaugeRect = new RectangleF(gauge.Location, gauge.Size);
            var gebi = new GaugeEditBoxInfo()
            {
                GaugeRect = gaugeRect,
                TopLeftControlBox = new RectangleF(gaugeRect.Left, gaugeRect.Top, controlBoxSize, controlBoxSize),
                TopRightControlBox = new RectangleF(gaugeRect.Right - controlBoxSize, gaugeRect.Top, controlBoxSize, controlBoxSize),
                BottomLeftControlBox = new RectangleF(gaugeRect.Left, gaugeRect.Bottom - controlBoxSize, controlBoxSize, controlBoxSize),
                BottomRightControlBox = new RectangleF(gaugeRect.Right - controlBoxSize, gaugeRect.Bottom - controlBoxSize, controlBoxSize, controlBoxSize),
            };
            return gebi;
        }

        /// <summary>
        /// Moving to the end of the list puts the gauge on top for both drawing and hit testing.
        /// </summary>
        public void BringGaugeToFront(CLGauge gauge)
        {
            Gauges.Remove(gauge);
            Gauges.Insert(Gauges.Count, gauge);
            Invalidate();
        }

        /// <summary>
        /// Index 0 puts the gauge beneath everything, including the indicator gauges.
        /// </summary>
        public void SendGaugeToBack(CLGauge gauge)
        {
            Gauges.Remove(gauge);
            Gauges.Insert(0, gauge);
            Invalidate();
        }

        /// <summary>
        /// Moves one step toward the top; Math.Min keeps the index valid when the gauge is already
        /// last. No repaint is requested here.
        /// </summary>
        public void BringGaugeForward(CLGauge gauge)
        {
            var oldIndex = Gauges.IndexOf(gauge);
            Gauges.Remove(gauge);
            Gauges.Insert(Math.Min(oldIndex + 1, Gauges.Count), gauge);
        }

        /// <summary>
        /// Moves one step down; a gauge already at index 0 stays put.
        /// </summary>
        public void SendGaugeBackward(CLGauge gauge)
        {
            int oldIndex = Gauges.IndexOf(gauge);
            if (oldIndex > 0)
            {
                Gauges.Remove(gauge);
                Gauges.Insert(oldIndex - 1, gauge);
            }
        }

        /// <summary>
        /// Colours and widths for the selected gauge's edit box and its corner boxes.
        /// </summary>
        private Color gaugeBoxColor = Color.FromArgb(200, 24, 56, 78);
        private float gaugeBoxLineSize = 4;
        private Color controlBoxBorderColor = Color.Black;
        private Color controlBoxFillColor = Color.FromArgb(150, Color.White);

        /// <summary>
        /// Draws a 4 px frame around the selected gauge and, on request, the four corner boxes. The
        /// selected corner gets an opaque white fill and a 2 px border; the others get a faint fill
        /// and a 1 px border.
        /// </summary>
        void DrawGaugeEditBox(System.Drawing.Graphics g, bool showControlBoxes, bool showInnerBounds)
        {
            var gebi = CalcGaugeEditBox(SelectedGauge);
            var barPen = Cache.GetPen(gaugeBoxColor, gaugeBoxLineSize, DashStyle.Solid);
            g.DrawRectangle(barPen, gebi.GaugeRect.X, gebi.GaugeRect.Y, gebi.GaugeRect.Width, gebi.GaugeRect.Height);
            if (showControlBoxes)
            {
                controlBoxFillColor = Color.FromArgb(50, Color.White);
                var highlightedBoxFillColor = Color.FromArgb(255, controlBoxFillColor);
                g.FillRectangle(Cache.GetBrush(SelectedControlBox == ControlBox.TopLeft ? highlightedBoxFillColor : controlBoxFillColor), gebi.TopLeftControlBox);
                g.FillRectangle(Cache.GetBrush(SelectedControlBox == ControlBox.TopRight ? highlightedBoxFillColor : controlBoxFillColor), gebi.TopRightControlBox);
                g.FillRectangle(Cache.GetBrush(SelectedControlBox == ControlBox.BottomLeft ? highlightedBoxFillColor : controlBoxFillColor), gebi.BottomLeftControlBox);
                g.FillRectangle(Cache.GetBrush(SelectedControlBox == ControlBox.BottomRight ? highlightedBoxFillColor : controlBoxFillColor), gebi.BottomRightControlBox);
                float hilightedSize = 2;
                g.DrawRectangle(Cache.GetPen(controlBoxBorderColor, SelectedControlBox == ControlBox.TopLeft ? hilightedSize : 1, DashStyle.Solid), gebi.TopLeftControlBox.X, gebi.TopLeftControlBox.Y, gebi.TopLeftControlBox.Width, gebi.TopLeftControlBox.Height);
                g.DrawRectangle(Cache.GetPen(controlBoxBorderColor, SelectedControlBox == ControlBox.TopRight ? hilightedSize : 1, DashStyle.Solid), gebi.TopRightControlBox.X, gebi.TopRightControlBox.Y, gebi.TopRightControlBox.Width, gebi.TopRightControlBox.Height);
                g.DrawRectangle(Cache.GetPen(controlBoxBorderColor, SelectedControlBox == ControlBox.BottomLeft ? hilightedSize : 1, DashStyle.Solid), gebi.BottomLeftControlBox.X, gebi.BottomLeftControlBox.Y, gebi.BottomLeftControlBox.Width, gebi.BottomLeftControlBox.Height);
                g.DrawRectangle(Cache.GetPen(controlBoxBorderColor, SelectedControlBox == ControlBox.BottomRight ? hilightedSize : 1, DashStyle.Solid), gebi.BottomRightControlBox.X, gebi.BottomRightControlBox.Y, gebi.BottomRightControlBox.Width, gebi.BottomRightControlBox.Height);
            }
        }

        /// <summary>
        /// Client point of the last press. It serves as the rubber-band origin, the click-or-drag
        /// test on release, and the top-left corner for gauges added from the context menu.
        /// </summary>
        private Point MouseDownLocation { get; set; }

        /// <summary>
        /// A left double-click on a gauge opens its properties dialog in both view and edit mode.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var mouseDownHitInfo = this.CalcHitInfo(e.Location);
                if (mouseDownHitInfo.Gauge != null)
                {
                    ShowGaugeProperties(mouseDownHitInfo.Gauge);
                }
            }
        }

        /// <summary>
        /// Each press resets the rubber band and snap guides and stores the hit test for later move
        /// and release handling. A right click selects the gauge under the pointer and opens the
        /// context menu. A left click in edit mode on a gauge's outer region selects it, and a
        /// click on empty space clears the selection.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            bool alreadyHandled = false;
            MouseDownLocation = e.Location;
            DragArea = RectangleF.Empty;
            SnapLineHorizontal = new SnapLine();
            SnapLineVertical = new SnapLine();
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = true;
            }

            GaugePanelHitInfo info = this.CalcHitInfo(e.Location);
            mouseDownHitInfo = info;
            if (e.Button == MouseButtons.Right)
            {
                alreadyHandled = true;
                if (info.Gauge != null)
                {
                    SelectedGauge = info.Gauge;
                }
                PopulateContextMenu(EditMode, info.Gauge);
                PopupMenuChannels.ShowPopup(barManager1, PointToScreen(e.Location));
            }

            if (info.Gauge != null)
            {
                // Remembered for any button, so a channel picked from the context menu goes to the
                // gauge that was right-clicked.
                lastClickedGauge = info.Gauge;
                if (e.Button == MouseButtons.Left && EditMode && info.HitType == GaugeHitType.Gauge)
                {
                    SelectedGauge = info.Gauge;
                    Invalidate();
                    alreadyHandled = true;
                }
            }
            else
            {
                alreadyHandled = true;
                SelectedGauge = null;
                Invalidate();
            }
            // Only presses not handled above reach the gauge: left or middle clicks in view mode,
            // and edit-mode clicks on a gauge's internal area.
            if (info.Gauge != null && !alreadyHandled)
            {
                MouseEventArgs nmea
                    = new MouseEventArgs(e.Button, e.Clicks, (int)(e.X - info.Gauge.Location.X), (int)(e.Y - info.Gauge.Location.Y),
                        e.Delta);
                info.Gauge.OnMouseDown(this, nmea);
            }
            base.OnMouseDown(e);
        }

        private DORLATIX.Suite.ChannelContextMenu channelContextMenu;

        /// <summary>
        /// The ChannelContextMenu wrapper is created on first use and kept. For a gauge, the
        /// channel list is filled, then None, Properties and, in edit mode, ordering, Duplicate and
        /// Delete items are added, each tagged with that gauge. For empty space, the menu offers
        /// edit mode, panel options when someone handles RequestShowGaugePreferences, undo in edit
        /// mode, and one add item per gauge kind. New bar items are created every time the menu
        /// opens.
        /// </summary>
        private void PopulateContextMenu(bool editMode, CLGauge gauge)
        {
            if (channelContextMenu == null)
            {
                channelContextMenu = new ChannelContextMenu(PopupMenuChannels);
                channelContextMenu.ChannelSelected += ChannelContextMenu_ChannelSelected;
            }
            PopupMenuChannels.BeginUpdate();
            try
            {
                if (gauge != null)
                {
                    ChannelID channelID = null;
                    if (gauge.Range != null)
                    {
                        channelID = gauge.Range.Channel;
                    }
                    channelContextMenu.Populate(ChannelMode.Supported, channelID);

                    // Checked when the gauge has no channel.
                    var itemNone = new DevExpress.XtraBars.BarCheckItem(barManager1, channelID == null);
                    itemNone.Caption = "None".Localize();
                    itemNone.ItemClick += SetNoneChannelBarItem_ItemClick;
                    itemNone.Tag = gauge;
                    PopupMenuChannels.ItemLinks.Add(itemNone);

                    var gaugeProperties = new DevExpress.XtraBars.BarButtonItem(barManager1, "Properties".Localize());
                    gaugeProperties.ItemClick += GaugePropertiesBarItem_ItemClick;
                    gaugeProperties.ShortcutKeyDisplayString = "Alt + Enter";
                    gaugeProperties.Tag = gauge;
                    PopupMenuChannels.ItemLinks.Add(gaugeProperties).BeginGroup = true;
                    if (editMode)
                    {
                        var sendToBack = new DevExpress.XtraBars.BarButtonItem(barManager1, "Send to Back".Localize());
                        sendToBack.ItemClick += SendToBackGaugeBarItem_ItemClick;
                        sendToBack.Tag = gauge;
                        PopupMenuChannels.ItemLinks.Add(sendToBack);

                        var bringToFront = new DevExpress.XtraBars.BarButtonItem(barManager1, "Bring to Front".Localize());
                        bringToFront.ItemClick += BringToFrontGaugeBarItem_ItemClick;
                        bringToFront.Tag = gauge;
                        PopupMenuChannels.ItemLinks.Add(bringToFront);

                        var duplicateGauge = new DevExpress.XtraBars.BarButtonItem(barManager1, "Duplicate".Localize());
                        duplicateGauge.ItemClick += DuplicateGaugeBarItem_ItemClick;
                        duplicateGauge.ShortcutKeyDisplayString = "Shift + D";
                        duplicateGauge.Tag = gauge;
                        PopupMenuChannels.ItemLinks.Add(duplicateGauge);

                        var deleteGauge = new DevExpress.XtraBars.BarButtonItem(barManager1, "Delete".Localize());
                        deleteGauge.ItemClick += DeleteGaugeBarItem_ItemClick;
                        deleteGauge.ShortcutKeyDisplayString = "Delete";
                        deleteGauge.Tag = gauge;
                        PopupMenuChannels.ItemLinks.Add(deleteGauge);
                    }
                }
                else
                {
                    PopupMenuChannels.ClearLinks();
                    var editIt = new DevExpress.XtraBars.BarCheckItem(barManager1, editMode);
                    editIt.Caption = "Edit Mode".Localize();
                    editIt.ItemClick += EditModeBarItem_ItemClick;
                    PopupMenuChannels.ItemLinks.Add(editIt);

                    if (RequestShowGaugePreferences != null)
                    {
                        var gaugeOptionItem = new DevExpress.XtraBars.BarButtonItem(barManager1, "Gauge Panel Options".Localize());
                        gaugeOptionItem.ItemClick += gaugeOptionsItem_ItemClick;
                        PopupMenuChannels.ItemLinks.Add(gaugeOptionItem);
                    }

                    if (EditMode)
                    {
                        var undoDelete = new DevExpress.XtraBars.BarButtonItem(barManager1, "Undo Delete".Localize());
                        undoDelete.ItemClick += UndoDeleteGaugeBarItem_ItemClick;
                        undoDelete.ShortcutKeyDisplayString = "Ctrl + Z";
                        undoDelete.Tag = gauge;
                        // Enabled only while the undo stack holds a deleted gauge.
                        undoDelete.Enabled = CanUndoGaugeDelete;
                        PopupMenuChannels.ItemLinks.Add(undoDelete);
                    }

                    {
                        var circGaugeAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add Circular Gauge".Localize());
                        circGaugeAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        circGaugeAdd.Glyph = circularGaugeIcon;
                        // The Tag carries the gauge kind that addGaugeBarButtonItem_ItemClick
                        // passes to AddGauge.
                        circGaugeAdd.Tag = GaugeAddType.Circular;
                        PopupMenuChannels.ItemLinks.Add(circGaugeAdd).BeginGroup = true;
                    }
                    {
                        var hcircGaugeAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add Half Circular Gauge".Localize());
                        hcircGaugeAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        hcircGaugeAdd.Tag = GaugeAddType.HalfCircular;
                        hcircGaugeAdd.Glyph = halfCircularGaugeIcon;
                        PopupMenuChannels.ItemLinks.Add(hcircGaugeAdd);
                    }
                    {
                        var graphGaugeAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add Graph Gauge".Localize());
                        graphGaugeAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        graphGaugeAdd.Tag = GaugeAddType.Graph;
                        graphGaugeAdd.Glyph = graphGaugeIcon;
                        PopupMenuChannels.ItemLinks.Add(graphGaugeAdd);
                    }
                    {
                        var linGaugeAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add Linear Gauge".Localize());
                        linGaugeAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        linGaugeAdd.Tag = GaugeAddType.LinearHorizontal;
                        linGaugeAdd.Glyph = linearGaugeIcon;
                        PopupMenuChannels.ItemLinks.Add(linGaugeAdd);
                    }
                    {
                        var ledAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add LED Gauge".Localize());
                        ledAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        ledAdd.Tag = GaugeAddType.StateIndicator;
                        ledAdd.Glyph = ledGaugeIcon;
                        PopupMenuChannels.ItemLinks.Add(ledAdd);
                    }
                    {
                        var digitalAdd = new DevExpress.XtraBars.BarButtonItem(barManager1, "Add Digital Gauge".Localize());
                        digitalAdd.ItemClick += addGaugeBarButtonItem_ItemClick;
                        digitalAdd.Tag = GaugeAddType.Digital;
                        digitalAdd.Glyph = digitalGaugeIcon;
                        PopupMenuChannels.ItemLinks.Add(digitalAdd);
                    }
                }
            }
            finally
            {
                PopupMenuChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Uses SelectedGauge rather than the item's Tag; the right click that opened the menu
        /// already selected the gauge under the pointer.
        /// </summary>
        private void DuplicateGaugeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (SelectedGauge != null)
            {
                DuplicateGauge(SelectedGauge);
            }
        }

        /// <summary>
        /// Forwards the menu item's sender and arguments to subscribers, who show the options.
        /// </summary>
        private void gaugeOptionsItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RequestShowGaugePreferences?.Invoke(sender, e);
        }

        private void UndoDeleteGaugeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            UndoGaugeDelete();
        }

        private void BringToFrontGaugeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BringGaugeToFront(e.Item.Tag as CLGauge);
        }

        private void SendToBackGaugeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SendGaugeToBack(e.Item.Tag as CLGauge);
        }

        /// <summary>
        /// The new gauge is 200x200 with its corner at the point that was right-clicked. The panel
        /// then switches to edit mode with the gauge selected.
        /// </summary>
        private void addGaugeBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RectangleF r = new RectangleF(MouseDownLocation.X, MouseDownLocation.Y, 200, 200);
            CLGauge gauge = AddGauge((GaugeAddType)e.Item.Tag, r);
            EditMode = true;
            SelectedGauge = gauge;
            this.Invalidate();
        }

        private void EditModeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditMode = !EditMode;
        }

        /// <summary>
        /// Only acts when the gauge was in the list. The gauge is kept undisposed on the undo
        /// stack, its click handler is removed and the selection cleared, and the template is
        /// marked as edited.
        /// </summary>
        public void DeleteGauge(CLGauge gaugeToDelete)
        {
            if (Gauges.Remove(gaugeToDelete))
            {
                TemplateEdited = true;
                deletedGauges.Push(gaugeToDelete);
                gaugeToDelete.RangeClicked -= new RangeClickedHandler(Gauge_RangeClicked);
                SelectedGauge = null;
                Invalidate();
            }
        }

        public bool CanUndoGaugeDelete
        {
            get
            {
                return deletedGauges.Count > 0;
            }
        }

        /// <summary>
        /// Static like the smoothing delay, so the setting is shared by every panel.
        /// </summary>
        private static TimeSpan _DigitalGaugeUpdateDelay = TimeSpan.FromMilliseconds(250);

        public TimeSpan DigitalGaugeUpdateDelay
        {
            get
            {
                return _DigitalGaugeUpdateDelay;
            }
            set
            {
                _DigitalGaugeUpdateDelay = value;
            }
        }

        public bool BestPerformanceMode { get; set; }

        public bool ShowLogo { get; set; }

        /// <summary>
        /// Restores the most recently deleted gauge with its click handler and appends it, so it
        /// comes back on top whatever its earlier position. Returns false when nothing is left to
        /// undo.
        /// </summary>
        public bool UndoGaugeDelete()
        {
            bool undoSuccess = false;
            if (deletedGauges.Count > 0)
            {
                CLGauge gaugeToUndelete = deletedGauges.Pop();
                gaugeToUndelete.RangeClicked += new RangeClickedHandler(Gauge_RangeClicked);
                Gauges.Add(gaugeToUndelete);
                undoSuccess = true;
            }
            return undoSuccess;
        }

        /// <summary>
        /// Wraps TryLoadPrefs so an exception from the store is logged and counts as "not found",
        /// which lets SetGaugeChannel fall back to the next source.
        /// </summary>
        static bool HandledTryLoadPrefs(GaugePreferencesStore store, CLGauge gauge, ChannelID id)
        {
            bool r = false;
            try
            {
                r = store.TryLoadPrefs(gauge, id);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error loading gauge preferences!");
            }
            return r;
        }

        /// <summary>
        /// Settings for the new channel are taken from the first source that has them: the user's
        /// saved preferences, the default preferences (with the name taken from the channel info),
        /// or a new range built from the channel info. Afterwards ChannelSelected is raised and the
        /// set-point markers are refreshed. A null gauge skips everything except that refresh.
        /// </summary>
        public void SetGaugeChannel(CLGauge gauge, ChannelID channelID)
        {
            if (gauge != null)
            {
                if (GaugePreferences == null || !HandledTryLoadPrefs(GaugePreferences, gauge, channelID))
                {
                    if (_DefaultGaugePreferences != null && HandledTryLoadPrefs(_DefaultGaugePreferences, gauge, channelID))
                    {
                        Logger.Log("Loaded gauge default value.");
                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(channelID, out var info) && gauge.Range != null)
                        {
                            var r = gauge.Range;
                            r.Name = info.Name;
                            gauge.Range = r;
                        }
                    }
                    else
                    {
                        DisplayRange range = null;

                        if (ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(channelID, out var chInfo))
                        {
                            // A negative precision in the channel info is replaced by the selected
                            // unit's decimals, or by 0 when the channel has no unit.
                            if (chInfo.Precision < 0)
                            {
                                chInfo.Precision = 0;
                                Unit u = null;
                                if (chInfo.UnitId != null)
                                {
                                    u = UnitsManager.GetSelectedUnit((UnitType)chInfo.UnitId.GenericType);
                                    chInfo.Precision = u.Decimals;
                                }
                            }
                            var minAllowed = chInfo.MinAllowed;
                            var maxAllowed = chInfo.MaxAllowed;
                            // Unbounded limits map to 0 and 100 so the scale has a usable range.
                            if (minAllowed == double.MinValue) minAllowed = 0;
                            if (maxAllowed == double.MaxValue) maxAllowed = 100;

                            // Circular, half-circular and graph gauges get 11 ticks and no
                            // breakpoints.
                            if (gauge is CLCircularGauge || gauge is CLHalfCircularGauge || gauge is CLGraphGauge)
                            {
                                range = new DisplayRange(chInfo.Name, new DimensionedQuantity(minAllowed, chInfo.UnitId), new DimensionedQuantity(maxAllowed, chInfo.UnitId), chInfo.Precision, channelID) { Ticks = 11 };
                            }
                            else if (gauge is CLLinearGauge || gauge is CLDigitalGauge)
                            {
                                var channelId = channelID;
                                range = new DisplayRange(chInfo.Name, new DimensionedQuantity(minAllowed, chInfo.UnitId), new DimensionedQuantity(maxAllowed, chInfo.UnitId), chInfo.Precision, channelId) { Ticks = 11 };
                                // Existing breakpoints are carried over, clamped into the new
                                // limits, converted to the selected unit and added once each.
                                // Example: a breakpoint at 150 moved to a 0..100 channel becomes
                                // 100.
                                foreach (var b in gauge.Range.Breakpoints)
                                {
                                    var val = b.Value.AsSelectedUnit;
                                    if (val < range.Min.AsSelectedUnit)
                                        val = range.Min.AsSelectedUnit;
                                    if (val > range.Max.AsSelectedUnit)
                                        val = range.Max.AsSelectedUnit;
                                    Unit units = null;
                                    if (chInfo.UnitId != null)
                                    {
                                        units = UnitsManager.GetSelectedUnit((UnitType)chInfo.UnitId.GenericType);
                                    }
                                    var newValue = new Breakpoint(new DimensionedQuantity(val, units), b.Color);
                                    if (!range.Breakpoints.Contains(newValue))
                                    {
                                        range.Breakpoints.Add(newValue);
                                    }
                                }
                            }
                            else if (gauge is CLLedGauge)
                            {
                                range = new DisplayRange(chInfo.Name, new DimensionedQuantity(minAllowed, chInfo.UnitId), new DimensionedQuantity(maxAllowed, chInfo.UnitId), chInfo.Precision, channelID);
                                var myRange = gauge.Range;
                                if (myRange != null && myRange.Breakpoints.Count > 0)
                                {
                                    // LED gauges keep their breakpoints clamped the same way, but
                                    // duplicates are not filtered. With no breakpoints yet, one
                                    // green breakpoint at 0 is added.
                                    foreach (var b in myRange.Breakpoints)
                                    {
                                        var val = b.Value.AsSelectedUnit;
                                        if (val < range.Min.AsSelectedUnit)
                                            val = range.Min.AsSelectedUnit;
                                        if (val > range.Max.AsSelectedUnit)
                                            val = range.Max.AsSelectedUnit;
                                        Unit units = null;
                                        if (chInfo.UnitId != null)
                                        {
                                            units = UnitsManager.GetSelectedUnit((UnitType)chInfo.UnitId.GenericType);
                                        }
                                        var newValue = new Breakpoint(new DimensionedQuantity(val, units), b.Color);
                                        range.Breakpoints.Add(newValue);
                                    }
                                }
                                else
                                {
                                    Unit units = null;
                                    if (chInfo.UnitId != null)
                                    {
                                        units = UnitsManager.GetSelectedUnit((UnitType)chInfo.UnitId.GenericType);
                                    }
                                    var value = new Breakpoint(new DimensionedQuantity(0, units), CLLedGauge.Green.Color);
                                    range.Breakpoints.Add(value);
                                }
                            }
                        }
                        else
                        {
                            // When no info is found, the gauge still binds to the channel under a
                            // "[None]" title with a 0..100 range.
                            range = new DisplayRange("[None]", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, channelID) { Ticks = 11 };
                        }

                        // The old channel is deactivated from the lease before the range is
                        // replaced; the next tick activates the new channel.
                        DisposeRange(gauge.Range);

                        gauge.Range = range;
                    }
                }
                OnChannelSelected(EventArgs.Empty);
            }
            try
            {
                LoadManager.GetLoadControl(out var source, out var setPoint1, out var setPoint2);
                UpdateGaugeLoadControlInfo(source, setPoint1, setPoint2);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error getting LC params for gauges.");
            }
        }

        protected virtual void OnChannelSelected(EventArgs e)
        {
            ChannelSelected?.Invoke(this, e);
        }

        private void DeleteGaugeBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item.Tag is CLGauge)
            {
                var gaugeToDelete = e.Item.Tag as CLGauge;
                DeleteGauge(gaugeToDelete);
            }
        }

        /// <summary>
        /// Picks the properties dialog by gauge class in the order shown, so a class matching an
        /// earlier test gets that dialog. The dialog opens to the left of the gauge when it fits on
        /// the gauge's screen, otherwise to the right when the gauge's right edge is on screen,
        /// otherwise centred on the parent; vertically it is centred on the screen. Example: a 400
        /// px dialog and a gauge at screen X 300 cannot fit on the left, so it opens at 300 plus
        /// the gauge width.
        /// </summary>
        FormGaugeProperties CreateGaugeForm(CLGauge gauge)
        {
            FormGaugeProperties frm = null;
            if (gauge is CLBaseCircularGauge)
            {
                frm = new FormCircularGaugeProperties(gauge);
            }
            else if (gauge is CLLedGauge)
            {
                frm = new FormLedGaugeProperties(gauge as CLLedGauge);
            }
            else if (gauge is CLDigitalGauge)
            {
                frm = new FormLinearRangeGaugeProperties(gauge as CLDigitalGauge);
            }
            else if (gauge is CLLinearGauge)
            {
                frm = new FormLinearRangeGaugeProperties(gauge as CLLinearGauge);
            }
            else if (gauge is CLGraphGauge)
            {
                frm = new FormGraphGaugeProperties(gauge as CLGraphGauge);
            }
            else
            {
                frm = new FormGaugeProperties(gauge);
            }
            var loc = PointToScreen(Point.Round(gauge.Location));
            var screen = Screen.GetBounds(loc);
            int centerx, centery;
            centerx = screen.X + (screen.Width / 2 - frm.Width / 2);
            centery = screen.Y + (screen.Height / 2 - frm.Height / 2);

            if (loc.X - frm.Width >= screen.X) // window opens to the left of the gauge
            {
                centerx = (loc.X - frm.Width);
                frm.StartPosition = FormStartPosition.Manual;
                frm.Location = new Point { X = centerx, Y = centery };
            }
            else if (loc.X + gauge.Width <= screen.Right) // window opens to the right of the gauge
            {
                centerx = loc.X + (int)gauge.Width;
                frm.StartPosition = FormStartPosition.Manual;
                frm.Location = new Point { X = centerx, Y = centery };
            }
            else
            {
                frm.StartPosition = FormStartPosition.CenterParent;
            }

            return frm;
        }

        /// <summary>
        /// Modal; on OK the template is marked as edited and the gauge's settings are stored in the
        /// user preferences when that store exists. Storage errors are logged.
        /// </summary>
        private void ShowGaugeProperties(CLGauge gauge)
        {
            using (var frm = CreateGaugeForm(gauge))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    TemplateEdited = true;
                    if (GaugePreferences != null)
                    {
                        try
                        {
                            GaugePreferences.StorePrefs(gauge);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "Error storing gauge preferences");
                        }
                    }
                }
            }
        }

        private void GaugePropertiesBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CLGauge gauge = e.Item.Tag as CLGauge;
            if (gauge != null)
            {
                ShowGaugeProperties(gauge);
            }
        }

        /// <summary>
        /// Only releases the channel from this panel's lease; the range object itself is unchanged.
        /// </summary>
        void DisposeRange(DisplayRange range)
        {
            if (range != null && range.Channel != null)
            {
                ChannelManager.Deactivate(gaugeLease, range.Channel);
            }
        }

        /// <summary>
        /// Releases the old channel and gives the gauge an unbound "Title 1" range from 0 to 100
        /// with 11 ticks.
        /// </summary>
        private void SetNoneChannelBarItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var gauge = e.Item.Tag as CLGauge;
            if (gauge != null)
            {
                DisposeRange(gauge.Range);
                var range = new DisplayRange("Title 1", new DimensionedQuantity(0, (Unit)null), new DimensionedQuantity(100, (Unit)null), 0, null) { Ticks = 11 };
                gauge.Range = range;
                TemplateEdited = true;
            }
        }

        /// <summary>
        /// Binds the chosen channel to the gauge that was right-clicked, gives non-digital AFR
        /// gauges their automatic range, and sends a metrics event with the channel's type, number
        /// and name and the gauge type. Errors while sending are logged.
        /// </summary>
        private void ChannelContextMenu_ChannelSelected(object sender, DORLATIX.Suite.ChannelSelectedEventArgs e)
        {
            TemplateEdited = true;
            SetGaugeChannel(lastClickedGauge, e.SelectedID);
            if (CheckIfAfrGauge(lastClickedGauge) && !(lastClickedGauge is CLDigitalGauge))
            {
                AutosetAfrGauge(lastClickedGauge, ChannelManager.AirFuelType);
            }
            try
            {
                if (e.SelectedID != null && ChannelManager.TryGetChannelInfoButGetAvailableInfoFirst(e.SelectedID, out var info))
                {
                    BrirolioMetrics.SendObject("set_gauge_channel", new
                    {
                        channel_type = e.SelectedID.SourceType.ToString(),
                        channel_id = e.SelectedID.SourceChannel.ToString(),
                        channel_name = info.Name,
                        gauge_type = lastClickedGauge.GaugeType.ToString(),
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error sending metrics report on selected channel info.");
            }
        }

        private CLGauge lastClickedGauge;

        /// <summary>
        /// For a gauge hit, stores the edit box and the pointer's offset from the gauge's corner in
        /// info; OnMouseMove uses both while dragging. Corners are tested in the order top-left,
        /// top-right, bottom-left, bottom-right. Info without a gauge is left unchanged.
        /// </summary>
        private ControlBox FindControlBoxHit(GaugePanelHitInfo info, PointF point)
        {
            var controlBoxHit = ControlBox.None;
            if (info.Gauge != null)
            {
                var ceb = CalcGaugeEditBox(info.Gauge);
                info.ControlBoxInfo = ceb;
                if (ceb.TopLeftControlBox.Contains(point))
                {
                    controlBoxHit = ControlBox.TopLeft;
                }
                else if (ceb.TopRightControlBox.Contains(point))
                {
                    controlBoxHit = ControlBox.TopRight;
                }
                else if (ceb.BottomLeftControlBox.Contains(point))
                {
                    controlBoxHit = ControlBox.BottomLeft;
                }
                else if (ceb.BottomRightControlBox.Contains(point))
                {
                    controlBoxHit = ControlBox.BottomRight;
                }
                info.HitOffset = CalcBoxOffset(ceb.GaugeRect, point);
                info.ControlBox = controlBoxHit;
            }
            return controlBoxHit;
        }

        /// <summary>
        /// The selected gauge is tested first (i = -1). A hit on its internal area or on a corner
        /// box ends the search, so it wins even when other gauges cover it. Otherwise later gauges
        /// replace earlier hits, so the topmost hit gauge wins, and read-only gauges are skipped.
        /// The final call fills corner-box data for the winner.
        /// </summary>
        public GaugePanelHitInfo CalcHitInfo(PointF point)
        {
            var info = new GaugePanelHitInfo();
            for (var i = -1; i < Gauges.Count; ++i)
            {
                CLGauge gauge = null;
                if (i != -1)
                {
                    if (!Gauges[i].Readonly)
                    {
                        gauge = Gauges[i];
                    }
                }
                else
                {
                    gauge = SelectedGauge;
                }
                if (gauge != null)
                {
                    var hitType = gauge.HitTest(point);
                    if (hitType != GaugeHitType.NoHit)
                    {
                        info.Gauge = gauge;
                        info.HitType = hitType;
                        if (gauge == SelectedGauge &&
                            (hitType == GaugeHitType.Internal || FindControlBoxHit(info, point) != ControlBox.None))
                        {
                            break;
                        }
                    }
                }
            }
            FindControlBoxHit(info, point);
            return info;
        }

        /// <summary>
        /// Offset of the point from the rectangle's top-left corner; (120,130) against a rectangle
        /// at (100,100) gives (20,30).
        /// </summary>
        private static SizeF CalcBoxOffset(RectangleF rect, PointF p)
        {
            return new SizeF(p.X - rect.X, p.Y - rect.Y);
        }

        /// <summary>
        /// Shift makes arrow moves 10 px instead of 1. Handled starts as true and is set back to
        /// false for keys and states this panel does not use. Arrows move the selected gauge, or
        /// move one edge when a corner box is selected. Alt+Enter opens properties, Shift+D
        /// duplicates, PageUp and PageDown change the drawing order, and Delete removes the
        /// selection, all in edit mode only.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            var change = 1;
            if (e.Modifiers == Keys.Shift)
            {
                change = 10;
            }
            e.Handled = true;

            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = false;
                    if (e.Modifiers == Keys.Alt && EditMode)
                    {
                        var gauge = SelectedGauge;
                        if (gauge != null)
                        {
                            e.Handled = true;
                            ShowGaugeProperties(gauge);
                        }
                    }
                    break;
                case Keys.D:
                    e.Handled = false;
                    if (e.Modifiers == Keys.Shift && EditMode)
                    {
                        var gauge = SelectedGauge;
                        if (gauge != null)
                        {
                            e.Handled = true;
                            DuplicateGauge(gauge);
                        }
                    }
                    break;
                case Keys.PageDown:
                    e.Handled = false;
                    if (EditMode)
                    {
                        var gauge = SelectedGauge;
                        if (gauge != null)
                        {
                            SendGaugeBackward(gauge);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.PageUp:
                    e.Handled = false;
                    if (EditMode)
                    {
                        var gauge = SelectedGauge;
                        if (gauge != null)
                        {
                            BringGaugeForward(gauge);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Left:
                    if (SelectedGauge != null && EditMode)
                    {
                        switch (SelectedControlBox)
                        {
                            case ControlBox.None:
                                {
                                    // The location is truncated to whole pixels before the step,
                                    // so a gauge at 100.7 moves to 99 with the Left key.
                                    SelectedGauge.Location = new Point((int)SelectedGauge.Location.X - change, (int)SelectedGauge.Location.Y);
                                }
                                break;
                            case ControlBox.TopLeft:
                            case ControlBox.BottomLeft:
                                {
                                    // Left corner boxes move the left edge and right corner boxes
                                    // the right edge. Keyboard resizing is not clamped to MinSize,
                                    // unlike mouse resizing.
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X - change, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom);
                                }
                                break;
                            case ControlBox.TopRight:
                            case ControlBox.BottomRight:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right - change, SelectedGauge.Rect.Bottom);
                                }
                                break;
                        }
                        Invalidate();
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    break;
                case Keys.Right:
                    if (SelectedGauge != null && EditMode)
                    {
                        switch (SelectedControlBox)
                        {
                            case ControlBox.None:
                                {
                                    SelectedGauge.Location = new Point((int)SelectedGauge.Location.X + change, (int)SelectedGauge.Location.Y);
                                }
                                break;
                            case ControlBox.TopLeft:
                            case ControlBox.BottomLeft:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X + change, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom);
                                }
                                break;
                            case ControlBox.TopRight:
                            case ControlBox.BottomRight:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right + change, SelectedGauge.Rect.Bottom);
                                }
                                break;
                        }
                        Invalidate();
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    break;
                case Keys.Up:
                    if (SelectedGauge != null && EditMode)
                    {
                        switch (SelectedControlBox)
                        {
                            case ControlBox.None:
                                {
                                    SelectedGauge.Location = new Point((int)SelectedGauge.Location.X, (int)SelectedGauge.Location.Y - change);
                                }
                                break;
                            case ControlBox.TopLeft:
                            case ControlBox.TopRight:
                                {
                                    // Top corner boxes move the top edge and bottom corner boxes
                                    // the bottom edge, by the same 1 or 10 px step.
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top - change, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom);
                                }
                                break;
                            case ControlBox.BottomLeft:
                            case ControlBox.BottomRight:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom - change);
                                }
                                break;
                        }
                        Invalidate();
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    break;
                case Keys.Down:
                    if (SelectedGauge != null && EditMode)
                    {
                        switch (SelectedControlBox)
                        {
                            case ControlBox.None:
                                {
                                    SelectedGauge.Location = new Point((int)SelectedGauge.Location.X, (int)SelectedGauge.Location.Y + change);
                                }
                                break;
                            case ControlBox.TopLeft:
                            case ControlBox.TopRight:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top + change, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom);
                                }
                                break;
                            case ControlBox.BottomLeft:
                            case ControlBox.BottomRight:
                                {
                                    SelectedGauge.Rect = RectangleF.FromLTRB(SelectedGauge.Rect.X, SelectedGauge.Rect.Top, SelectedGauge.Rect.Right, SelectedGauge.Rect.Bottom + change);
                                }
                                break;
                        }
                        Invalidate();
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    break;
                case Keys.Delete:
                    if (EditMode)
                    {
                        // In edit mode Delete counts as handled even when no gauge is selected.
                        e.Handled = true;
                        var gauge = SelectedGauge;
                        if (gauge != null)
                        {
                            DeleteGauge(gauge);
                        }
                    }
                    break;
                default:
                    e.Handled = false;
                    break;
            }
            base.OnKeyDown(e);
        }
    }
}
