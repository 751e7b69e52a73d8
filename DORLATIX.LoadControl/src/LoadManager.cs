using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.DevicePortal;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.CPU.Status;
using DORLATIX.Diagnostics;
using DORLATIX.LoadControl.Properties;
using DORLATIX.Utils.deskmetrics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace DORLATIX.LoadControl
{
    // Settings is the part's Properties.Settings, not the namespace DORLATIX.Settings.
    using Settings = DORLATIX.LoadControl.Properties.Settings;
    public static partial class LoadManager
    {
        #region Member Variables

        /// <summary>
        /// Tag wrapped around the success message that SaveSettings logs.
        /// </summary>
        private const string LC_TAG = "LoadManager";
        /// <summary>
        /// Period in milliseconds of asyncSetLCTimer; each tick asks the current simulation to
        /// apply its load, so this sets how often the simulated load is refreshed.
        /// </summary>
        private const uint TIMER_PERIOD = 250;

        /// <summary>
        /// Native units: the private set point fields and the saved settings hold values in these
        /// units, and the public properties convert to and from the selected unit through
        /// UnitsManager. Changing one would reinterpret every stored value.
        /// </summary>
        private static readonly Channels.Units.Unit NativeRpmUnit = Channels.Units.Unit.RPM.rpm;
        private static readonly Channels.Units.Unit NativeSpeedUnit = Channels.Units.Unit.Speed.fps;
        private static readonly Channels.Units.Unit NativeAccelUnit = Channels.Units.Unit.Accelleration.fpsps;
        private static readonly Channels.Units.Unit NativeTorqueUnit = Channels.Units.Unit.Torque.FootPounds;

        /// <summary>
        /// Guards Initialize so the settings load and the SamplingChanged subscription happen once,
        /// even if Initialize is called again after the static constructor.
        /// </summary>
        private static bool Initialized = false;
        private static int _settingsChangeClients = 0;

        /// <summary>
        /// Current simulation; read and replaced under _simulationSyncObject, which is also the
        /// state object handed to asyncSetLCTimer.
        /// </summary>
        private static LoadSimulation _LoadSimulation = null;
        private static readonly object _simulationSyncObject = new object();
        /// <summary>
        /// Static initializers run in textual order, so _simulationSyncObject already exists when
        /// this timer captures it as callback state; declared after it, the callback would receive
        /// null and Monitor.TryEnter would throw. The timer starts stopped and is started by the
        /// SimulationEnabled setter or TurnLoadOn.
        /// </summary>
        private static readonly Timer asyncSetLCTimer = new Timer(AsyncLCSetCallback, _simulationSyncObject, Timeout.Infinite, Timeout.Infinite);

        // RPM Load Support
        private static readonly Timer RpmLoadTimer = new Timer(RpmLoadTimerRun, null, Timeout.Infinite, Timeout.Infinite);
        /// <summary>
        /// Starts true so a stray RpmLoadTimer tick does nothing until SetLoadControl enters
        /// dynamic gear ratio mode. It is written on caller threads and read on the timer thread,
        /// which is why explicit memory barriers surround its writes and reads.
        /// </summary>
        private static bool StopRpmLoadThread = true;
        /// <summary>
        /// Interval of RpmLoadTimer; each tick drains the gear ratios collected since the previous
        /// tick, so this is also the averaging window.
        /// </summary>
        private static readonly uint RpmLoadTimerPeriod = 500; // Millis
        /// <summary>
        /// Engine speed and gear ratio channels of the dyno; their SourceIndex is rewritten to the
        /// connected device each time dynamic gear ratio mode starts.
        /// </summary>
        private static readonly ChannelID DynoEngineSpeed = new ChannelID(SourceTypeID.Dyno, 0, (uint)ChannelMap.ENGINE_SPEED_ID, ChannelTypeID.Periodic, 255);
        private static readonly ChannelID DynoGearRatio = new ChannelID(SourceTypeID.Dyno, 0, (uint)ChannelMap.GEAR_RATIO_ID, ChannelTypeID.Periodic, 255);
        /// <summary>
        /// Reentrancy guard: a System.Threading.Timer can start a new callback while the previous
        /// one is still running, and this flag makes the overlapping tick return at once.
        /// </summary>
        private static bool InTimer = false;
        /// <summary>
        /// Engine rpm seen on the previous tick; a new gear ratio is accepted only when rpm has
        /// moved since then.
        /// </summary>
        private static double PrevRpm = 0.0;
        /// <summary>
        /// Gear ratio samples pushed by OnChannelChanged and drained by RpmLoadTimerRun; both touch
        /// it only under RpmLoadChannelSynch.
        /// </summary>
        private static readonly List<double> PrevGearRatios = new List<double>();
        /// <summary>
        /// Last averaged gear ratio that passed the checks. It is kept across ticks, so a tick with
        /// unsteady or no samples still sends a target based on it; while it is zero no target is
        /// sent.
        /// </summary>
        private static double LastValidGearRatio = 0.0;
        private static readonly object RpmLoadChannelSynch = new object();
        /// <summary>
        /// Lease used both to activate and to deactivate the two channels above, so both sides must
        /// use this same lease.
        /// </summary>
        private static readonly Guid LeaseID = ChannelManager.CreateLease(false);

        /// <summary>
        /// All field initializers, including TOLERANCE and rpmLoadMethod near the end of the class,
        /// run before this body, so Initialize can rely on them.
        /// </summary>
        static LoadManager()
        {
            Initialize();
        }

        /// <summary>
        /// Changing the method re-applies the current source and set points at once.
        /// ChangingRPMLoadMethod forces SetLoadControl past its no-change check, so the dyno
        /// command or the RPM timer is rebuilt even when the set points are unchanged.
        /// </summary>
        public static RpmLoadControlMethod RpmLoadMethod
        {
            get { return rpmLoadMethod; }
            set
            {
                ChangingRPMLoadMethod = true;
                rpmLoadMethod = value;
                SetLoadControl(LCSource, SetPoint1, SetPoint2);
                ChangingRPMLoadMethod = false;
            }
        }

        /// <summary>
        /// Set only by the LoadSimulation setter from the simulation's type; assigning null or
        /// another type leaves the previous mode in place.
        /// </summary>
        public static LoadTestMode TestMode { get; private set; }

        /// <summary>
        /// Simulated load that is applied after every change of load controller.
        /// </summary>
        public static LoadSimulation LoadSimulation
        {
            get
            {
                lock (_simulationSyncObject)
                {
                    return _LoadSimulation;
                }
            }
            set
            {
                // Read before the swap so the event fires only when the enabled state really
                // differs, and the new state is then the negation of the old one.
                bool wasEnabled = SimulationEnabled;

                lock (_simulationSyncObject)
                {
                    _LoadSimulation = value;
                }

                if (SimulationEnabled != wasEnabled)
                {
                    SimulationEnabledChanged?.Invoke(!wasEnabled);
                }

                if (_LoadSimulation is StepTestSimulation)
                {
                    TestMode = LoadTestMode.Step;
                }
                else if (_LoadSimulation is CustomLoadSimulation)
                {
                    TestMode = LoadTestMode.Custom;
                }
                else if (_LoadSimulation is RoadLoadSimulation)
                {
                    TestMode = LoadTestMode.RoadLoadSimulation;
                }
            }

        }

        /// <summary>
        /// True if simulation is manually set to on or set to run after disengaged
        /// and a load simulation still exists.
        /// </summary>
        public static bool SimulationEnabled
        {
            get
            {
                // With no simulation the answer is false.
                bool curVal = false;

                lock (_simulationSyncObject)
                {
                    if (_LoadSimulation != null)
                    {
                        curVal = _LoadSimulation.LoadTestOn;
                    }
                }

                return curVal;
            }
            set
            {
                bool curVal = false;
                // Copied out under the lock and used outside it, so LoadTestOn is changed without
                // holding _simulationSyncObject.
                LoadSimulation loadSim;

                lock (_simulationSyncObject)
                {
                    loadSim = _LoadSimulation;
                }

                if (loadSim != null)
                {
                    curVal = loadSim.LoadTestOn;

                    if (loadSim.LoadTestOn != value)
                    {
                        loadSim.LoadTestOn = value;
                    }
                }

                // Re-reads the effective state instead of trusting value: with no simulation it
                // stays false, so the timer is stopped even when true was requested. A due time of
                // 0 applies the first load at once.
                if (SimulationEnabled)
                {
                    asyncSetLCTimer.Change(0, TIMER_PERIOD);
                }
                else
                {
                    asyncSetLCTimer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                Logger.Info(string.Format("LoadManager.set_SimulationEnabled: {0}", SimulationEnabled), "");
                // curVal is the LoadTestOn seen before the change (false with no simulation), so
                // the event is raised only when the requested value differs from it.
                if (SimulationEnabledChanged != null && curVal != value)
                    SimulationEnabledChanged(value);
            }
        }

        public delegate void SimulationEnabledChangedHandler(bool enabled);

        public static event SimulationEnabledChangedHandler SimulationEnabledChanged;
        public static event LoadControlChangedEvent LoadControlChanged;

        /// <summary>
        /// Step size in the selected unit for IncrementLoad and DecrementLoad, chosen by the
        /// current source; both axle torque sources step the brake percent.
        /// </summary>
        public static double LCIncrement
        {
            get
            {
                switch (LCSource)
                {
                    case LoadControlSource.Off:
                        return 0.0;
                    case LoadControlSource.Torque:
                        return TorqueIncrement.AsSelectedUnit;
                    case LoadControlSource.RPM:
                        return RpmIncrement.AsSelectedUnit;
                    case LoadControlSource.Speed:
                        return SpeedIncrement.AsSelectedUnit;
                    case LoadControlSource.Acceleration:
                        return AccelIncrement.AsSelectedUnit;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        return BrakePercentIncrement.AsSelectedUnit;
                    default:
                        return 0.0;
                }
            }
        }
        /// <summary>
        /// Upper bound in the selected unit for the current source; both axle torque sources are
        /// capped at 100 percent.
        /// </summary>
        public static double LCMax
        {
            get
            {
                switch (LCSource)
                {
                    case LoadControlSource.Off:
                        return 0.0;
                    case LoadControlSource.Torque:
                        return TorqueMax.AsSelectedUnit;
                    case LoadControlSource.RPM:
                        return RpmMax.AsSelectedUnit;
                    case LoadControlSource.Speed:
                        return SpeedMax.AsSelectedUnit;
                    case LoadControlSource.Acceleration:
                        return AccelMax.AsSelectedUnit;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        return 100.0;
                    default:
                        return 0.0;
                }
            }
        }
        /// <summary>
        /// Acceleration is the only source allowed below zero, mirroring LCMax; with an
        /// acceleration limit shown as 500 the range is -500 to 500.
        /// </summary>
        public static double LCMin
        {
            get
            {
                switch (LCSource)
                {
                    case LoadControlSource.Acceleration:
                        return -LCMax;
                    case LoadControlSource.Off:
                    case LoadControlSource.RPM:
                    case LoadControlSource.Speed:
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                    default:
                        return 0.0;
                }
            }
        }

        /// <summary>
        /// Routes to the per-source property for LCSource, so its meaning changes whenever LCSource
        /// changes; SetLoadControl reads it before switching the source to capture the old value.
        /// RPM, Speed and Acceleration share one set point. Off reads as 0 and ignores writes, and
        /// an unlisted source throws ArgumentException.
        /// </summary>
        public static double SetPoint1
        {
            get
            {
                switch (LCSource)
                {
                    case LoadControlSource.Torque:
                        return TorqueSetPoint1;
                    case LoadControlSource.RPM:
                        return RpmSetPoint;
                    case LoadControlSource.Speed:
                        return SpeedSetPoint;
                    case LoadControlSource.Acceleration:
                        return AccelSetPoint;
                    case LoadControlSource.Off:
                        return 0.0;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        return BrakeSetPoint1;
                    default:
                        throw new ArgumentException("Unsupported load control type!");
                }
            }
            private set
            {
                switch (LCSource)
                {
                    case LoadControlSource.Torque:
                        TorqueSetPoint1 = value;
                        break;
                    case LoadControlSource.RPM:
                        RpmSetPoint = value;
                        break;
                    case LoadControlSource.Speed:
                        SpeedSetPoint = value;
                        break;
                    case LoadControlSource.Acceleration:
                        AccelSetPoint = value;
                        break;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        BrakeSetPoint1 = value;
                        break;
                    case LoadControlSource.Off:
                        break;
                    default:
                        throw new ArgumentException("Unsupported load control type!");
                }
            }
        }
        /// <summary>
        /// Second drum's target; for RPM, Speed and Acceleration it returns the same single value
        /// as SetPoint1. The setter writes RpmSetPoint again for RPM but ignores Speed and
        /// Acceleration, whose value comes from SetPoint1 alone.
        /// </summary>
        public static double SetPoint2
        {
            get
            {
                switch (LCSource)
                {
                    case LoadControlSource.Torque:
                        return TorqueSetPoint2;
                    case LoadControlSource.RPM:
                        return RpmSetPoint;
                    case LoadControlSource.Speed:
                        return SpeedSetPoint;
                    case LoadControlSource.Acceleration:
                        return AccelSetPoint;
                    case LoadControlSource.Off:
                        return 0.0;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        return BrakeSetPoint2;
                    default:
                        throw new ArgumentException("Unsupported load control type!");
                }
            }
            private set
            {
                switch (LCSource)
                {
                    case LoadControlSource.Torque:
                        TorqueSetPoint2 = value;
                        break;
                    case LoadControlSource.RPM:
                        RpmSetPoint = value;
                        break;
                    case LoadControlSource.GrossAxleTorque:
                    case LoadControlSource.NetAxleTorque:
                        BrakeSetPoint2 = value;
                        break;
                    case LoadControlSource.Acceleration:
                    case LoadControlSource.Speed:
                    case LoadControlSource.Off:
                        break;
                    default:
                        throw new ArgumentException("Unsupported load control type!");
                }
            }
        }

        /// <summary>
        /// Queries the dyno's data file on every read; with no data file the answer is false.
        /// </summary>
        private static bool SecondDrumPresent
        {
            get
            {
                bool present = false;
                DataFile dataFile = DynoPortal.GetDataFile(false);
                if (dataFile != null)
                {
                    Drum2Config drum2 = DynoPortal.GetDrum2Config(dataFile);
                    // Drum 2 counts as absent only when every listed configuration value is zero
                    // or default; any one nonzero value, such as a drum mass of 1, marks it
                    // present.
                    if ((Math.Abs(drum2.DrumMass) < TOLERANCE) &&
                        (Math.Abs(drum2.TireMass) < TOLERANCE) &&
                        (Math.Abs(drum2.RetarderMass) < TOLERANCE) &&
                        (Math.Abs(drum2.DrumCircumference) < TOLERANCE) &&
                        (Math.Abs(drum2.BearingDragA) < TOLERANCE) &&
                        (Math.Abs(drum2.BearingDragB) < TOLERANCE) &&
                        (Math.Abs(drum2.BearingDragC) < TOLERANCE) &&
                        (drum2.PickupEventCount == 0) &&
                        (drum2.PickupDetection == default(PickupDetection)) &&
                        (drum2.PickupTimeout == 0m) &&
                        (drum2.SerialNumber == 0))
                    {
                        present = false;
                    }
                    else
                    {
                        present = true;
                    }
                }
                return present;
            }
        }

        #endregion Member Variables

        #region Methods

        /// <summary>
        /// Native unit for a source, as used by the set point fields. Off, both axle torque sources
        /// and any unlisted source give null, because brake percent carries no unit.
        /// </summary>
        public static Channels.Units.Unit GetNativeUnit(LoadControlSource src)
        {
            switch (src)
            {
                case LoadControlSource.Off:
                default:
                    return null;
                case LoadControlSource.Torque:
                    return NativeTorqueUnit;
                case LoadControlSource.RPM:
                    return NativeRpmUnit;
                case LoadControlSource.Speed:
                    return NativeSpeedUnit;
                case LoadControlSource.Acceleration:
                    return NativeAccelUnit;
                case LoadControlSource.GrossAxleTorque:
                    return null;
                case LoadControlSource.NetAxleTorque:
                    return null;
            }
        }
        /// <summary>
        /// Steps both set points by LCIncrement through SetLoadControl, whose property setters
        /// clamp the result. For RPM with a target of 2000 and an increment of 25 the new target is
        /// 2025, and a step past RpmMax stops at RpmMax. Under Off the increment and the set points
        /// are all 0.
        /// </summary>
        public static void IncrementLoad()
        {
            SetLoadControl(LCSource, SetPoint1 + LCIncrement, SetPoint2 + LCIncrement);
        }
        /// <summary>
        /// Mirror of IncrementLoad; a step below the lower bound is clamped to 0, or to -AccelMax
        /// for acceleration.
        /// </summary>
        public static void DecrementLoad()
        {
            SetLoadControl(LCSource, SetPoint1 - LCIncrement, SetPoint2 - LCIncrement);
        }
        /// <summary>
        /// Runs the synchronous step on the thread pool so the caller is not blocked by the dyno
        /// calls.
        /// </summary>
        public static Task IncrementLoadAsync()
        {
            return Task.Run(() =>
            {
                IncrementLoad();
            });
        }
        public static Task DecrementLoadAsync()
        {
            return Task.Run(() =>
            {
                DecrementLoad();
            });
        }
        /// <summary>
        /// Restores the settings store to its defaults. With save set, the defaults are then loaded
        /// into the manager and written back. With save false only the store is reset and the
        /// in-memory fields keep what they held, which is how Initialize uses it after a failed
        /// load.
        /// </summary>
        public static void ResetLCSettings(bool save = true)
        {
            Settings.Default.Reset();
            if (save)
            {
                LoadSettings();
                SaveSettings();
            }
        }
        /// <summary>
        /// Does nothing when no simulation is set.
        /// </summary>
        public static void InitializeSimulationLoad()
        {
            LoadSimulation sim = LoadSimulation;
            if (sim != null)
            {
                sim.InitializeSimulationLoad();
            }
        }

        /// <summary>
        /// Clears simulation and turns testing off
        /// </summary>
        /// <returns>True if sim was enabled</returns>
        public static bool ClearSimulation()
        {
            // Captured first because disabling below changes it.
            bool retVal = SimulationEnabled;
            var currentSimulation = LoadSimulation;
            if (currentSimulation != null)
            {
                // Order matters: disabling stops asyncSetLCTimer and raises
                // SimulationEnabledChanged before the simulation is disposed. By the time the
                // property is set to null the simulation already reports off, so the setter raises
                // no second event.
                SimulationEnabled = false;
                currentSimulation.Dispose();
                LoadSimulation = null;
            }
            return retVal;
        }

        /// <summary>
        /// When true, the setters for the first drum's torque and brake targets copy the value to
        /// the second, the second's getters return the first, and SetLoadControl copies setPoint1
        /// into setPoint2.
        /// </summary>
        public static bool TieDrumsTogether
        {
            get;
            set;
        }
        /// <summary>
        /// Getter converts the stored native value to the selected unit. The setter clamps to
        /// 0..RpmMax in the selected unit before converting back, so 50000 entered with rpm
        /// selected is stored as 40000.
        /// </summary>
        public static double RpmSetPoint
        {
            get { return UnitsManager.ConvertToSelected(NativeRpmUnit, rpmSetPoint, true); }
            set
            {
                if (value > RpmMax.AsSelectedUnit)
                    value = RpmMax.AsSelectedUnit;
                else if (value < 0.0)
                    value = 0.0;
                rpmSetPoint = UnitsManager.ConvertFromSelected(NativeRpmUnit, value, false);
            }
        }
        /// <summary>
        /// Same pattern as RpmSetPoint, clamped to 0..SpeedMax, where SpeedMax is 250 mph expressed
        /// in the selected unit.
        /// </summary>
        public static double SpeedSetPoint
        {
            get { return UnitsManager.ConvertToSelected(NativeSpeedUnit, speedSetPoint, true); }
            set
            {
                if (value > SpeedMax.AsSelectedUnit)
                    value = SpeedMax.AsSelectedUnit;
                else if (value < 0.0)
                    value = 0.0;
                speedSetPoint = UnitsManager.ConvertFromSelected(NativeSpeedUnit, value, false);
            }
        }
        /// <summary>
        /// Unlike the other set points the range is symmetric, -AccelMax..AccelMax in the selected
        /// unit, so negative targets are allowed.
        /// </summary>
        public static double AccelSetPoint
        {
            get { return UnitsManager.ConvertToSelected(NativeAccelUnit, accelSetPoint, true); }
            set
            {
                if (value > AccelMax.AsSelectedUnit)
                    value = AccelMax.AsSelectedUnit;
                else if (value < -AccelMax.AsSelectedUnit)
                    value = -AccelMax.AsSelectedUnit;
                accelSetPoint = UnitsManager.ConvertFromSelected(NativeAccelUnit, value, false);
            }
        }
        /// <summary>
        /// With drums tied, the unclamped value is forwarded to TorqueSetPoint2 first, which clamps
        /// it the same way, so both fields end up with the same clamped value.
        /// </summary>
        public static double TorqueSetPoint1
        {
            get { return UnitsManager.ConvertToSelected(NativeTorqueUnit, torqueSetPoint1, true); }
            set
            {
                if (TieDrumsTogether)
                {
                    TorqueSetPoint2 = value;
                }
                if (value > TorqueMax.AsSelectedUnit)
                    value = TorqueMax.AsSelectedUnit;
                else if (value < 0.0)
                    value = 0.0;
                torqueSetPoint1 = UnitsManager.ConvertFromSelected(NativeTorqueUnit, value, false); ;
            }
        }
        /// <summary>
        /// While drums are tied, the stored second value is ignored and the first drum's value is
        /// returned.
        /// </summary>
        public static double TorqueSetPoint2
        {
            get
            {
                if (TieDrumsTogether)
                {
                    return TorqueSetPoint1;
                }
                return UnitsManager.ConvertToSelected(NativeTorqueUnit, torqueSetPoint2, true);
            }
            set
            {
                if (value > TorqueMax.AsSelectedUnit)
                    value = TorqueMax.AsSelectedUnit;
                else if (value < 0.0)
                    value = 0.0;
                torqueSetPoint2 = UnitsManager.ConvertFromSelected(NativeTorqueUnit, value, false); ;
            }
        }

        /// <summary>
        /// Increments go through their setters, which raise them to the minimums below. Set points
        /// are copied straight into the native fields without clamping, so a saved out-of-range
        /// value stays until a setter next writes it. A failure here is caught by Initialize.
        /// </summary>
        public static void LoadSettings()
        {
            RpmIncrement = new DimensionedQuantity(Settings.Default.rpmTolerance, NativeRpmUnit);
            SpeedIncrement = new DimensionedQuantity(Settings.Default.speedTolerance, NativeSpeedUnit);
            TorqueIncrement = new DimensionedQuantity(Settings.Default.torqueTolerance, NativeTorqueUnit);
            AccelIncrement = new DimensionedQuantity(Settings.Default.accelerationTolerance, NativeAccelUnit);
            BrakePercentIncrement = new DimensionedQuantity(Settings.Default.brakePercentTolerance, null);
            rpmSetPoint = Settings.Default.rpmSetPoint;
            speedSetPoint = Settings.Default.speedSetPoint;
            accelSetPoint = Settings.Default.accelSetPoint;
            torqueSetPoint1 = Settings.Default.torqueSetPoint1;
            torqueSetPoint2 = Settings.Default.torqueSetPoint2;
            brakeSetPoint1 = Settings.Default.brakeSetPoint1;
            brakeSetPoint2 = Settings.Default.brakeSetPoint2;
            LCSource = Settings.Default.loadControlSource;
            TieDrumsTogether = Settings.Default.tieDrumSourcesTogether;
        }
        /// <summary>
        /// Writes back, in native units, the same values LoadSettings reads. Any exception is
        /// reported to BrirolioMetrics and logged instead of being passed to the caller.
        /// </summary>
        public static void SaveSettings()
        {
            try
            {
                Settings.Default.rpmTolerance = _RpmIncrement.AsUnit(NativeRpmUnit);
                Settings.Default.speedTolerance = _SpeedIncrement.AsUnit(NativeSpeedUnit);
                Settings.Default.torqueTolerance = _TorqueIncrement.AsUnit(NativeTorqueUnit);
                Settings.Default.accelerationTolerance = _AccelIncrement.AsUnit(NativeAccelUnit);
                Settings.Default.brakePercentTolerance = _BrakePercentIncrement.AsUnit(null);
                Settings.Default.rpmSetPoint = rpmSetPoint;
                Settings.Default.speedSetPoint = speedSetPoint;
                Settings.Default.accelSetPoint = accelSetPoint;
                Settings.Default.torqueSetPoint1 = torqueSetPoint1;
                Settings.Default.torqueSetPoint2 = torqueSetPoint2;
                Settings.Default.brakeSetPoint1 = brakeSetPoint1;
                Settings.Default.brakeSetPoint2 = brakeSetPoint2;
                Settings.Default.loadControlSource = LCSource;
                Settings.Default.tieDrumSourcesTogether = TieDrumsTogether;
                Settings.Default.Save();
                using (new OptionalTags(LC_TAG))
                {
                    Logger.Debug("Settings saved.", "");
                }
            }
            catch (Exception ex)
            {
                BrirolioMetrics.SendMessage("Save Settings Exception", ex.ToString(), "DORLATIX.LoadManager");
                Logger.Error("LoadManager.SaveSettings() - Error saving settings.", ex.ToString());
            }
        }

        #region Properties

        /// <summary>
        /// Fixed ceiling of 40000 rpm; a new DimensionedQuantity is built on each read.
        /// </summary>
        public static DimensionedQuantity RpmMax { get { return new DimensionedQuantity(40000, Channels.Units.Unit.RPM.rpm); } }
        /// <summary>
        /// The same ceiling expressed in the native rpm unit, whatever unit is selected.
        /// </summary>
        public static double RpmMaxUnconverted { get { return RpmMax.AsUnit(NativeRpmUnit); } }

        /// <summary>
        /// The setter enforces a minimum step of 25 rpm using DimensionedQuantity's comparison, so
        /// smaller or zero values become 25 rpm.
        /// </summary>
        public static DimensionedQuantity RpmIncrement
        {
            get
            {
                return _RpmIncrement;
            }
            set
            {
                DimensionedQuantity min = new DimensionedQuantity(25, Channels.Units.Unit.RPM.rpm);
                if (value < min)
                {
                    value = min;
                }
                _RpmIncrement = value;
            }
        }
        /// <summary>
        /// Ceiling for speed targets, 250 mph, which SpeedSetPoint converts to the selected unit.
        /// </summary>
        public static DimensionedQuantity SpeedMax { get { return new DimensionedQuantity(250, Channels.Units.Unit.Speed.mph); } }
        /// <summary>
        /// Minimum step is 1 kph; anything smaller, in whatever unit it is given, is raised to it.
        /// </summary>
        public static DimensionedQuantity SpeedIncrement
        {
            get
            {
                return _SpeedIncrement;
            }
            set
            {
                DimensionedQuantity kphMin = new DimensionedQuantity(1.0, Channels.Units.Unit.Speed.kph);
                if (value < kphMin)
                {
                    value = kphMin;
                }
                _SpeedIncrement = value;
            }
        }
        /// <summary>
        /// Ceiling for torque targets, 10000 in the FootPounds unit.
        /// </summary>
        public static DimensionedQuantity TorqueMax { get { return new DimensionedQuantity(10000, Channels.Units.Unit.Torque.FootPounds); } }
        /// <summary>
        /// Minimum step is 1 in the FootPounds unit.
        /// </summary>
        public static DimensionedQuantity TorqueIncrement
        {
            get
            {
                return _TorqueIncrement;
            }
            set
            {
                DimensionedQuantity min = new DimensionedQuantity(1, Channels.Units.Unit.Torque.FootPounds);
                if (value < min)
                {
                    value = min;
                }
                _TorqueIncrement = value;
            }
        }
        /// <summary>
        /// Acceleration limit of 500 mphps, applied in both directions by AccelSetPoint and LCMin.
        /// </summary>
        public static DimensionedQuantity AccelMax { get { return new DimensionedQuantity(500, Channels.Units.Unit.Accelleration.mphps); } }
        /// <summary>
        /// Minimum step is 0.01 mphps.
        /// </summary>
        public static DimensionedQuantity AccelIncrement
        {
            get
            {
                return _AccelIncrement;
            }
            set
            {
                DimensionedQuantity min = new DimensionedQuantity(0.01, Channels.Units.Unit.Accelleration.mphps);
                if (value < min)
                {
                    value = min;
                }
                _AccelIncrement = value;
            }
        }
        /// <summary>
        /// Percent values carry a null unit; this 100 matches the 100.0 used by LCMax and the brake
        /// setters.
        /// </summary>
        public static DimensionedQuantity BrakePercentMax { get { return new DimensionedQuantity(100.0, null); } }
        /// <summary>
        /// Minimum step is 1 percent.
        /// </summary>
        public static DimensionedQuantity BrakePercentIncrement
        {
            get
            {
                return _BrakePercentIncrement;
            }
            set
            {
                DimensionedQuantity min = new DimensionedQuantity(1.0, null);
                if (value < min)
                {
                    value = min;
                }
                _BrakePercentIncrement = value;
            }
        }
        /// <summary>
        /// Clamped to 0..100 percent with no unit conversion. With drums tied, the unclamped value
        /// is first forwarded to BrakeSetPoint2, which clamps it the same way.
        /// </summary>
        public static double BrakeSetPoint1
        {
            get
            {
                return brakeSetPoint1;
            }
            set
            {
                if (TieDrumsTogether)
                {
                    BrakeSetPoint2 = value;
                }
                if (value > 100.0)
                {
                    value = 100.0;
                }
                else if (value < 0.0)
                {
                    value = 0.0;
                }
                brakeSetPoint1 = value;
            }
        }

        /// <summary>
        /// While tied this returns SetPoint1, which routes by LCSource, so it equals BrakeSetPoint1
        /// only when the source is one of the axle torque sources.
        /// </summary>
        public static double BrakeSetPoint2
        {
            get
            {
                if (TieDrumsTogether)
                {
                    return SetPoint1;
                }
                return brakeSetPoint2;
            }
            set
            {
                if (value > 100.0)
                {
                    value = 100.0;
                }
                else if (value < 0.0)
                {
                    value = 0.0;
                }
                brakeSetPoint2 = value;
            }
        }
        /// <summary>
        /// Current control source. Assigning it sends nothing to the dyno, but it changes what
        /// SetPoint1, SetPoint2, LCIncrement, LCMax and LCMin refer to.
        /// </summary>
        public static LoadControlSource LCSource { get; set; }

        #endregion Properties

        /// <summary>
        /// Called from the static constructor. Settings are upgraded once when flagged, then
        /// loaded, with a reset if loading throws. The outputs of GetLoadControl are discarded.
        /// Last, SamplingChanged is subscribed so LoadControlUsed follows the load state while
        /// logging.
        /// </summary>
        public static void Initialize()
        {
            if (!Initialized)
            {
                // Upgrade settings if needed
                if (Settings.Default.RequiresUpgrade)
                {
                    // Clearing RequiresUpgrade and saving right after Upgrade keeps the upgrade
                    // from running again on the next start.
                    Settings.Default.Upgrade();
                    Settings.Default.RequiresUpgrade = false;
                    Settings.Default.Save();
                }

                try
                {
                    LoadSettings();
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Failed to load load manager settings.");
                    // Reset to original settings
                    ResetLCSettings(false);
                }

                LoadControlSource lc;
                double setPoint1, setPoint2;
                GetLoadControl(out lc, out setPoint1, out setPoint2);
                ChannelManager.SamplingChanged += ChannelManager_SamplingChanged;
                Initialized = true;
            }
        }

        /// <summary>
        /// Acts only while ChannelManager is logging; otherwise LoadControlUsed keeps its last
        /// value.
        /// </summary>
        private static void ChannelManager_SamplingChanged(object sender, EventArgs e)
        {
            if (ChannelManager.Logging)
            {
                if (IsLoadOn())
                {
                    LoadControlUsed = true;
                }
                else
                {
                    LoadControlUsed = false;
                }
            }
        }

        /// <summary>
        /// Load counts as on when the connected dyno's latest state sample has an unconverted value
        /// of 1 within TOLERANCE. No connection, no sample or any exception gives false.
        /// </summary>
        public static bool IsLoadOn()
        {
            bool retVal = false;
            try
            {
                if (DynoPortal.IsConnected())
                {
                    Sample state = ChannelManager.GetChannelLatestSample(new ChannelID(SourceTypeID.Dyno, DynoPortal.GetConnectedDeviceID().Index, (uint)ChannelMap.DYNO_STATE_3_BF_ID, ChannelTypeID.All, 0xff));
                    if (state != null)
                    {
                        retVal = Math.Abs(state.UnconvertedValue - 1.0) < TOLERANCE;
                    }
                }
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Raw counterpart of ConvertAndSetLCSetPoints: takes native values, writes them straight
        /// into the fields without clamping, and returns them in the selected unit through the
        /// properties. For RPM, Speed and Acceleration setPoint2 is ignored and both outputs equal
        /// the first value; Off returns zeros.
        /// </summary>
        private static void SetNativeLCPoints(LoadControlSource source, double setPoint1, double setPoint2, out double convertedSetPoint1, out double convertedSetPoint2)
        {
            LCSource = source;
            switch (source)
            {
                case LoadControlSource.Torque:
                    torqueSetPoint1 = setPoint1;
                    torqueSetPoint2 = setPoint2;
                    convertedSetPoint1 = TorqueSetPoint1;
                    convertedSetPoint2 = TorqueSetPoint2;
                    break;
                case LoadControlSource.RPM:
                    rpmSetPoint = setPoint1;
                    convertedSetPoint1 = RpmSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Speed:
                    speedSetPoint = setPoint1;
                    convertedSetPoint1 = SpeedSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Acceleration:
                    accelSetPoint = setPoint1;
                    convertedSetPoint1 = AccelSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Off:
                    convertedSetPoint1 = 0.0;
                    convertedSetPoint2 = 0.0;
                    break;
                case LoadControlSource.GrossAxleTorque:
                case LoadControlSource.NetAxleTorque:
                    brakeSetPoint1 = setPoint1;
                    brakeSetPoint2 = setPoint2;
                    convertedSetPoint1 = BrakeSetPoint1;
                    convertedSetPoint2 = BrakeSetPoint2;
                    break;
                default:
                    throw new ArgumentException("Unsupported load control type!");
            }
        }

        /// <summary>
        /// Takes selected-unit values, stores them through the clamping property setters, and
        /// returns the clamped native values read back from the fields, which go into the dyno
        /// command. With rpm selected, 50000 is stored and returned as 40000.
        /// </summary>
        private static void ConvertAndSetLCSetPoints(LoadControlSource source, double setPoint1, double setPoint2, out double convertedSetPoint1, out double convertedSetPoint2)
        {
            LCSource = source;
            convertedSetPoint1 = setPoint1;
            convertedSetPoint2 = setPoint2;
            switch (source)
            {
                case LoadControlSource.Torque:
                    TorqueSetPoint1 = setPoint1;
                    TorqueSetPoint2 = setPoint2;
                    convertedSetPoint1 = torqueSetPoint1;
                    convertedSetPoint2 = torqueSetPoint2;
                    break;
                case LoadControlSource.RPM:
                    RpmSetPoint = setPoint1;
                    convertedSetPoint1 = rpmSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Speed:
                    SpeedSetPoint = setPoint1;
                    convertedSetPoint1 = speedSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Acceleration:
                    AccelSetPoint = setPoint1;
                    convertedSetPoint1 = accelSetPoint;
                    convertedSetPoint2 = convertedSetPoint1;
                    break;
                case LoadControlSource.Off:
                    convertedSetPoint1 = 0.0;
                    convertedSetPoint2 = 0.0;
                    break;
                // Both axle torque sources store brake percents, clamped by their setters.
                case LoadControlSource.GrossAxleTorque:
                case LoadControlSource.NetAxleTorque:
                    BrakeSetPoint1 = setPoint1;
                    BrakeSetPoint2 = setPoint2;
                    convertedSetPoint1 = BrakeSetPoint1;
                    convertedSetPoint2 = BrakeSetPoint2;
                    break;
                default:
                    throw new ArgumentException("Unsupported load control type!");
            }
        }

        /// <summary>
        /// Takes targets in the selected unit and does nothing while the dyno is disconnected.
        /// </summary>
        public static void SetLoadControl(LoadControlSource source, double setPoint1, double setPoint2)
        {
            if (DynoPortal.IsConnected())
            {
                // A single drum or tied drums always get one target, so setPoint2 follows
                // setPoint1: (300, 250) becomes (300, 300).
                if (TieDrumsTogether || !SecondDrumPresent)
                {
                    setPoint2 = setPoint1;
                }

                // The old state is read through SetPoint1 and SetPoint2 before LCSource changes,
                // so it holds the old source's values.
                LoadControlSource prevSource = LCSource;
                double prevSetPoint1 = SetPoint1;
                double prevSetPoint2 = SetPoint2;

                // Writing through SetPoint1 and SetPoint2 clamps the values for the new source;
                // ConvertAndSetLCSetPoints then repeats the writes and yields the native values
                // the dyno needs.
                LCSource = source;
                SetPoint1 = setPoint1;
                SetPoint2 = setPoint2;
                double convertedSetPoint1, convertedSetPoint2;
                ConvertAndSetLCSetPoints(source, setPoint1, setPoint2, out convertedSetPoint1, out convertedSetPoint2);
                // A command is sent while the RPM method is being changed, when either set point
                // moved by more than TOLERANCE, or when the source changed; otherwise only the
                // notification below runs.
                if (ChangingRPMLoadMethod ||
                    (Math.Abs(SetPoint1 - prevSetPoint1) > TOLERANCE) ||
                    (Math.Abs(SetPoint2 - prevSetPoint2) > TOLERANCE) ||
                    (LCSource != prevSource))
                {
                    // Every case except an RPM target under DynamicGearRatio goes straight to the
                    // dyno. The RPM timer is stopped first, flag before timer, so a tick already
                    // running sees the flag and does not overwrite this command.
                    if ((RpmLoadMethod != RpmLoadControlMethod.DynamicGearRatio) || (source != LoadControlSource.RPM))
                    {
                        // Not RPM in Dynamic mode so use dyno to set RPM target
                        StopRpmLoadThread = true;
                        Thread.MemoryBarrier();
                        RpmLoadTimer.Change(Timeout.Infinite, Timeout.Infinite);

                        LoadControlParams loadParams = new LoadControlParams();
                        if ((RpmLoadMethod == RpmLoadControlMethod.FixedGearRatio) && (source == LoadControlSource.RPM))
                        {
                            // Mimic rpm set point as speed if in fixed gear ratio
                            loadParams.Source = LoadControlSource.Speed;
                            float gearRatio = DynoPortal.GetRpmGearRatio();
                            // Worked example: a ratio of 30 from GetRpmGearRatio gives 30 / 10 *
                            // 60 = 180. Divided by a drum circumference of 8 that is 22.5, so a
                            // native target of 2250 rpm is sent as a speed target of 100.
                            gearRatio = (gearRatio / 10f * 60 /* RPM per mile */);
                            float drum1 = DynoPortal.GetDrum1Config(DynoPortal.GetDataFile()).DrumCircumference;
                            float drum2 = DynoPortal.GetDrum2Config(DynoPortal.GetDataFile()).DrumCircumference;
                            float drum = 0;
                            // The circumference is the mean of both drums when both are nonzero,
                            // otherwise the nonzero one.
                            if ((Math.Abs(drum1) > TOLERANCE) && (Math.Abs(drum2) > TOLERANCE))
                            {
                                drum = (drum1 + drum2) / 2;
                            }
                            else if (Math.Abs(drum1) > TOLERANCE)
                            {
                                drum = drum1;
                            }
                            else if (Math.Abs(drum2) > TOLERANCE)
                            {
                                drum = drum2;
                            }
                            gearRatio = gearRatio / drum;
                            // Uses the clamped native values from ConvertAndSetLCSetPoints, not
                            // the selected-unit inputs.
                            loadParams.SetPoint1 = (float)(convertedSetPoint1 / gearRatio);
                            loadParams.SetPoint2 = (float)(convertedSetPoint2 / gearRatio);
                        }
                        else
                        {
                            // Native values are narrowed to float for the command.
                            loadParams.Source = LCSource;
                            loadParams.SetPoint1 = (float)convertedSetPoint1;
                            loadParams.SetPoint2 = (float)convertedSetPoint2;
                        }

                        DynoPortal.SetLoadControl(loadParams);
                        // Passes selected-unit values; OnLoadControlChanged's own change test
                        // decides whether subscribers hear of it.
                        OnLoadControlChanged(LCSource, SetPoint1, SetPoint2, prevSource, prevSetPoint1, prevSetPoint2);
                    }
                    else // Dynamic gear ratio method
                    {
                        // Listeners and leases are dropped before SourceIndex changes, so the
                        // unregister and deactivate calls use the same channel identity as the
                        // earlier registration, which then restarts under the connected device's
                        // index. A failure is logged and the timer is started anyway.
                        try
                        {
                            ChannelManager.UnregisterForOnChangedEvent(DynoGearRatio, OnChannelChanged);
                            ChannelManager.Deactivate(LeaseID, DynoGearRatio);
                            ChannelManager.UnregisterForOnChangedEvent(DynoEngineSpeed, OnChannelChanged);
                            ChannelManager.Deactivate(LeaseID, DynoEngineSpeed);
                            DynoEngineSpeed.SourceIndex = DynoPortal.GetConnectedDeviceID().Index;
                            DynoGearRatio.SourceIndex = DynoPortal.GetConnectedDeviceID().Index;
                            ChannelManager.RegisterForOnChangedEvent(DynoGearRatio, OnChannelChanged);
                            ChannelManager.Activate(LeaseID, DynoGearRatio);
                            ChannelManager.RegisterForOnChangedEvent(DynoEngineSpeed, OnChannelChanged);
                            ChannelManager.Activate(LeaseID, DynoEngineSpeed);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.Message, Logger.GetString(new object[] { ex }));
                        }
                        // The flag is cleared before the timer starts, with a barrier between, so
                        // the first tick, due at once, does not see a stale stop flag.
                        StopRpmLoadThread = false;
                        Thread.MemoryBarrier();
                        RpmLoadTimer.Change(0, RpmLoadTimerPeriod);
                        OnLoadControlChanged(LCSource, SetPoint1, SetPoint2, prevSource, prevSetPoint1, prevSetPoint2);
                    }
                }
                else
                {
                    OnLoadControlChanged(LCSource, SetPoint1, SetPoint2, prevSource, prevSetPoint1, prevSetPoint2);
                }
            }
        }

        /// <summary>
        /// Same flow as SetLoadControl, but it takes native values. The stored set points are
        /// clamped when written back through SetPoint1 and SetPoint2, while the dyno command
        /// carries the caller's values after the drum tie.
        /// </summary>
        public static void SetLoadControlRaw(LoadControlSource source, double setPoint1, double setPoint2)
        {
            if (DynoPortal.IsConnected())
            {
                if (TieDrumsTogether || !SecondDrumPresent)
                {
                    setPoint2 = setPoint1;
                }

                LoadControlSource prevSource = LCSource;
                double prevSetPoint1 = SetPoint1;
                double prevSetPoint2 = SetPoint2;
                double convertedSetPoint1, convertedSetPoint2;
                // Stores the raw values and returns them in the selected unit; writing those back
                // through SetPoint1 and SetPoint2 then applies each property's clamping.
                SetNativeLCPoints(source, setPoint1, setPoint2, out convertedSetPoint1, out convertedSetPoint2);
                LCSource = source;
                SetPoint1 = convertedSetPoint1;
                SetPoint2 = convertedSetPoint2;
                if (ChangingRPMLoadMethod ||
                    (LCSource != prevSource) ||
                    (Math.Abs(SetPoint1 - prevSetPoint1) > TOLERANCE) ||
                    (Math.Abs(SetPoint2 - prevSetPoint2) > TOLERANCE))
                {
                    if ((RpmLoadMethod != RpmLoadControlMethod.DynamicGearRatio) || (source != LoadControlSource.RPM))
                    {
                        // Not RPM in Dynamic mode so use dyno to set RPM target
                        StopRpmLoadThread = true;
                        Thread.MemoryBarrier();
                        RpmLoadTimer.Change(Timeout.Infinite, Timeout.Infinite);

                        LoadControlParams loadParams = new LoadControlParams();
                        if ((RpmLoadMethod == RpmLoadControlMethod.FixedGearRatio) && (source == LoadControlSource.RPM))
                        {
                            // Mimic rpm set point as speed if in fixed gear ratio
                            loadParams.Source = LoadControlSource.Speed;
                            float gearRatio = DynoPortal.GetRpmGearRatio();
                            gearRatio = (gearRatio / 10f * 60 /* RPM per mile */);
                            float drum1 = DynoPortal.GetDrum1Config(DynoPortal.GetDataFile()).DrumCircumference;
                            float drum2 = DynoPortal.GetDrum2Config(DynoPortal.GetDataFile()).DrumCircumference;
                            float drum = 0;
                            if ((Math.Abs(drum1) > TOLERANCE) && (Math.Abs(drum2) > TOLERANCE))
                            {
                                drum = (drum1 + drum2) / 2;
                            }
                            else if (Math.Abs(drum1) > TOLERANCE)
                            {
                                drum = drum1;
                            }
                            else if (Math.Abs(drum2) > TOLERANCE)
                            {
                                drum = drum2;
                            }
                            gearRatio = gearRatio / drum;
                            // Here the divisor is applied directly to the caller's native rpm
                            // values.
                            loadParams.SetPoint1 = (float)(setPoint1 / gearRatio);
                            loadParams.SetPoint2 = (float)(setPoint2 / gearRatio);
                        }
                        else
                        {
                            loadParams.Source = LCSource;
                            loadParams.SetPoint1 = (float)setPoint1;
                            loadParams.SetPoint2 = (float)setPoint2;
                        }

                        DynoPortal.SetLoadControl(loadParams);
                    }
                    else // Dynamic gear ratio method
                    {
                        try
                        {
                            ChannelManager.UnregisterForOnChangedEvent(DynoGearRatio, OnChannelChanged);
                            ChannelManager.Deactivate(LeaseID, DynoGearRatio);
                            ChannelManager.UnregisterForOnChangedEvent(DynoEngineSpeed, OnChannelChanged);
                            ChannelManager.Deactivate(LeaseID, DynoEngineSpeed);
                            DynoEngineSpeed.SourceIndex = DynoPortal.GetConnectedDeviceID().Index;
                            DynoGearRatio.SourceIndex = DynoPortal.GetConnectedDeviceID().Index;
                            ChannelManager.RegisterForOnChangedEvent(DynoGearRatio, OnChannelChanged);
                            ChannelManager.Activate(LeaseID, DynoGearRatio);
                            ChannelManager.RegisterForOnChangedEvent(DynoEngineSpeed, OnChannelChanged);
                            ChannelManager.Activate(LeaseID, DynoEngineSpeed);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.Message, Logger.GetString(new object[] { ex }));
                        }
                        StopRpmLoadThread = false;
                        Thread.MemoryBarrier();
                        RpmLoadTimer.Change(0, RpmLoadTimerPeriod);
                    }
                    // Notify anyone that load control has changed in some way
                    OnLoadControlChanged(source, SetPoint1, SetPoint2, prevSource, prevSetPoint1, prevSetPoint2);
                }
                else
                {
                    // Notify anyone that load control has changed in some way
                    OnLoadControlChanged(LCSource, SetPoint1, SetPoint2, prevSource, prevSetPoint1, prevSetPoint2);
                }
            }
        }

        /// <summary>
        /// Runs the synchronous GetLoadControl on the thread pool and returns its three outputs as
        /// a tuple.
        /// </summary>
        public async static Task<(LoadControlSource source, double setPoint1, double setPoint2)> GetLoadControlAsync()
        {
            return await Task.Run(() =>
            {
                return _GetLoadControlIntermediate();
            });
        }

        /// <summary>
        /// Turns the out parameters into a tuple the Task.Run lambda can return.
        /// </summary>
        private static (LoadControlSource source, double setPoint1, double setPoint2) _GetLoadControlIntermediate()
        {
            LoadControlSource source;
            double setPoint1, setPoint2;
            GetLoadControl(out source, out setPoint1, out setPoint2);
            return (source, setPoint1, setPoint2);
        }

        /// <summary>
        /// Marks LoadControlUsed when logging, switches the dyno load on and, if a simulation is
        /// enabled, starts applying it at once and then every TIMER_PERIOD. Does nothing while
        /// disconnected.
        /// </summary>
        public static void TurnLoadOn()
        {
            if (DynoPortal.IsConnected())
            {
                if (ChannelManager.Logging)
                {
                    LoadControlUsed = true;
                }
                DynoPortal.SetLoadControlOnOrOff(true);
                if (SimulationEnabled)
                {
                    asyncSetLCTimer.Change(0, TIMER_PERIOD);
                }
            }
        }
        /// <summary>
        /// Stops the simulation timer along with the dyno load but leaves the simulation enabled,
        /// so a later TurnLoadOn restarts the timer. Does nothing while disconnected.
        /// </summary>
        public static void TurnLoadOff()
        {
            if (DynoPortal.IsConnected())
            {
                DynoPortal.SetLoadControlOnOrOff(false);
                asyncSetLCTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
        /// <summary>
        /// Raises LoadControlChanged only when the source or a set point differs beyond TOLERANCE.
        /// The handler is copied to a local first, so an unsubscribe between the null test and the
        /// call cannot leave a null delegate; the sender is null because the class is static.
        /// </summary>
        public static void OnLoadControlChanged(LoadControlSource source, double setPoint1, double setPoint2,
                    LoadControlSource prevSource, double prevSetPoint1, double prevSetPoint2)
        {
            // notify of load control change only if there was a change
            if (source != prevSource ||
                Math.Abs(setPoint1 - prevSetPoint1) > TOLERANCE ||
                Math.Abs(setPoint2 - prevSetPoint2) > TOLERANCE)
            {
                LoadControlChangedEvent evt = LoadControlChanged;
                if (evt != null)
                    evt(null, new LoadControlChangedArgs(source, setPoint1, setPoint2,
                                prevSource, prevSetPoint1, prevSetPoint2));
            }
        }

        /// <summary>
        /// userState is _simulationSyncObject. TryEnter makes a tick skip rather than block a pool
        /// thread while the lock is held; a skipped tick leaves simToApply null and applies nothing
        /// until the next period.
        /// </summary>
        private static void AsyncLCSetCallback(object userState)
        {
            LoadSimulation simToApply = null;

            if (Monitor.TryEnter(userState))
            {
                try
                {
                    simToApply = _LoadSimulation;
                }
                finally
                {
                    Monitor.Exit(userState);
                }
            }

            // The load is applied outside the lock, so a slow ApplyCurrentLoad does not hold up
            // the LoadSimulation and SimulationEnabled accessors. Exceptions are caught because
            // one escaping a timer callback would end the process.
            if (simToApply != null && simToApply.LoadTestOn)
            {
                try
                {
                    simToApply.ApplyCurrentLoad();
                }
                catch (Exception ex)
                {
                    Logger.Error("LoadSimulation.ApplyCurrentLoad() (In timer callback)", Logger.GetString(new object[] { ex }));
                }
            }
        }

        /// <summary>
        /// Dynamic gear ratio loop: each tick turns the gear ratios collected since the last tick
        /// into a steady average and sends the RPM target divided by it as a speed target. The
        /// barrier makes flags written on other threads visible before they are tested.
        /// </summary>
        private static void RpmLoadTimerRun(object userState)
        {
            Thread.MemoryBarrier();
            if (StopRpmLoadThread || InTimer)
            {
                return;
            }
            InTimer = true;
            try
            {
                if (DynoPortal.IsConnected())
                {
                    if (ChannelManager.IsAvailable(DynoGearRatio) && ChannelManager.IsAvailable(DynoEngineSpeed))
                    {
                        Sample latestRpm = ChannelManager.GetChannelLatestSample(DynoEngineSpeed);
                        // Samples whose Value equals Double.MaxValue are skipped.
                        if ((latestRpm != null) && (Math.Abs(latestRpm.Value - Double.MaxValue) > TOLERANCE))
                        {
                            double rpm = latestRpm.UnconvertedValue;
                            double avgGearRatio = 0.0;
                            lock (RpmLoadChannelSynch)
                            {
                                // The collected ratios are accepted only when every one is within
                                // 1 percent of the first. For 3.00, 3.02 and 2.98 the band is 2.97
                                // to 3.03 and the average 3.0 is used; for 3.00 and 3.10 the
                                // average stays 0. The list is cleared either way, so each tick
                                // judges only fresh samples.
                                if (PrevGearRatios.Count > 0)
                                {
                                    bool allClose = true;
                                    double lowRange = PrevGearRatios[0] * 0.99;
                                    double highRange = PrevGearRatios[0] * 1.01;
                                    foreach (double gear in PrevGearRatios)
                                    {
                                        if ((gear < lowRange) || (gear > highRange))
                                        {
                                            allClose = false;
                                            break;
                                        }
                                    }
                                    if (allClose)
                                    {
                                        avgGearRatio = PrevGearRatios.Average();
                                    }
                                    PrevGearRatios.Clear();
                                }
                            }
                            // A new ratio replaces LastValidGearRatio only when rpm moved since
                            // the previous tick and neither rpm nor the average is zero.
                            if ((Math.Abs(rpm - PrevRpm) > TOLERANCE) && (Math.Abs(rpm) > TOLERANCE) && (Math.Abs(avgGearRatio) > TOLERANCE))
                            {
                                LastValidGearRatio = avgGearRatio;
                            }
                            PrevRpm = rpm;
                            if (Math.Abs(LastValidGearRatio) > TOLERANCE)
                            {
                                // Native rpm target divided by the ratio, for example 3000 / 30 =
                                // 100, sent as a Speed source for both drums.
                                double mph = UnitsManager.ConvertFromSelected(NativeRpmUnit, RpmSetPoint, true) / LastValidGearRatio;
                                LoadControlParams loadParams = new LoadControlParams();
                                loadParams.Source = LoadControlSource.Speed;
                                loadParams.SetPoint1 = (float)mph;
                                loadParams.SetPoint2 = (float)mph;
                                // Checked again just before sending, so a SetLoadControl that
                                // stopped this loop during the tick is not overwritten by a stale
                                // speed target.
                                Thread.MemoryBarrier();
                                if (!StopRpmLoadThread)
                                {
                                    Logger.Info(string.Format("*RPM Load Timer ---- Set Speed Load Control to {0}fps.", mph), "");
                                    DynoPortal.SetLoadControl(loadParams);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Losing the connection sets the stop flag so later ticks return at once; the
                    // timer itself keeps firing until SetLoadControl changes it.
                    StopRpmLoadThread = true;
                    Thread.MemoryBarrier();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, Logger.GetString(new object[] { ex }));
            }
            // Cleared after the catch so a failed tick does not block later ones.
            InTimer = false;
            Thread.MemoryBarrier();
        }
        /// <summary>
        /// Handler for both registered channels; only gear ratio samples whose value is not
        /// Double.MaxValue are queued, under the lock shared with the timer thread.
        /// </summary>
        private static void OnChannelChanged(ChannelID chanID, Sample sample)
        {
            if ((chanID == DynoGearRatio) && (sample != null) && (Math.Abs(sample.UnconvertedValue - Double.MaxValue) > TOLERANCE))
            {
                lock (RpmLoadChannelSynch)
                {
                    PrevGearRatios.Add(sample.UnconvertedValue);
                }
            }
        }
        /// <summary>
        /// Replaces the current simulation through the LoadSimulation setter, which sets TestMode
        /// to RoadLoadSimulation and raises SimulationEnabledChanged if the enabled state changes;
        /// the parameters are kept in the Rls properties for readers.
        /// </summary>
        public static void SetRoadLoadSimulation(ChannelID speedChannelID, ChannelID forceChannelID, float vehicleMass, float frontalArea, float cd)
        {
            LoadSimulation = new RoadLoadSimulation(speedChannelID, forceChannelID, vehicleMass, frontalArea, cd);
            RlsCd = cd;
            RlsFrontalArea = frontalArea;
            RlsWeight = vehicleMass;
        }

        /// <summary>
        /// Set only by SetRoadLoadSimulation; they keep their values after the simulation is
        /// cleared.
        /// </summary>
        public static float RlsCd { get; private set; }
        public static float RlsFrontalArea { get; private set; }
        public static float RlsWeight { get; private set; }

        #endregion Methods

        #region Brake Methods

        /// <summary>
        /// Brake percent targets, 0..100 with no unit; the settings and raw paths read and write
        /// them directly, without the clamping setters.
        /// </summary>
        private static double brakeSetPoint1;
        private static double brakeSetPoint2;

        #endregion Brake Methods

        #region Private Fields

        /// <summary>
        /// Records whether load control was in use while logging; set by TurnLoadOn and the
        /// SamplingChanged handler.
        /// </summary>
        public static bool LoadControlUsed = false;
        /// <summary>
        /// True only while the RpmLoadMethod setter runs SetLoadControl, forcing a resend.
        /// </summary>
        private static bool ChangingRPMLoadMethod = false;
        /// <summary>
        /// Used for every floating point equality test here; a state value counts as 1 when within
        /// 1e-10 of it.
        /// </summary>
        private static readonly double TOLERANCE = 0.0000000001;
        /// <summary>
        /// DynoRpm is neither of the gear ratio methods, so by default RPM targets go to the dyno
        /// unchanged.
        /// </summary>
        private static RpmLoadControlMethod rpmLoadMethod = RpmLoadControlMethod.DynoRpm;
        /// <summary>
        /// Targets in the native units above; only the public properties convert and clamp them.
        /// </summary>
        private static double rpmSetPoint;
        private static double speedSetPoint;
        private static double accelSetPoint;
        private static double torqueSetPoint1;
        private static double torqueSetPoint2;
        /// <summary>
        /// Step sizes stored with their own units, set through the increment properties that
        /// enforce the minimums.
        /// </summary>
        private static DimensionedQuantity _RpmIncrement;
        private static DimensionedQuantity _SpeedIncrement;
        private static DimensionedQuantity _TorqueIncrement;
        private static DimensionedQuantity _AccelIncrement;
        private static DimensionedQuantity _BrakePercentIncrement;

        #endregion Private Fields
    }
}
