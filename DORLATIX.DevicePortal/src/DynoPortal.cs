/*
 * Acts as a static front end for a dyno CPU device of type OFD2. It tracks which such device is
 * connected and watches the channel stream for brake, speed-limit, drum-link and pendant-button
 * samples, turning them into its own events. It also wraps driver commands and access to datafile
 * configuration sections. The static constructor wires the ChannelManager and DeviceService
 * callbacks, which update shared static fields (connected id, brake state, link flags, exceeded
 * limits, pendant states) that the public getters read. Most device operations look the device up
 * again from GetConnectedDeviceID and return false, default or null, or throw, when it is not a
 * CPUDevice with a CPUDriver. Speed limits are loaded lazily by the first limit-status sample
 * after a connection, not when the device connects.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT;
using DORLATIX.Devices.DynoRT.CPU;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.Pendant;
using DORLATIX.Diagnostics;
using DORLATIX.Localization;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace DORLATIX.DevicePortal {
    public static class DynoPortal {   
        
        /// <summary>
        /// Volatile because the value is written by callers and read from the ChannelChanged
        /// callback, which compares every changed channel against it.
        /// </summary>
        private static volatile ChannelID _SoftwareDefinedRpmChannel;
        public static ChannelID SoftwareDefinedRpmChannel {
            get { return _SoftwareDefinedRpmChannel; }
            set { _SoftwareDefinedRpmChannel = value; }
        }

        #region GENERAL MANAGEMENT
        /// <summary>
        /// Every entry of PendantButtons is seeded with PEND_BUTTON_UNKNOWN, so the first sample
        /// for each button only records its state and raises no up or down event.
        /// </summary>
        static DynoPortal() {
            ChannelManager.ChannelChanged += ChannelManager_ChannelChanged;

            for (int i = 0; i < PendantButtons.Length; i++)
                PendantButtons[i] = PEND_BUTTON_UNKNOWN;

            DeviceService.DeviceConnected += DeviceService_DeviceConnected;
            DeviceService.DeviceDisconnected += DeviceService_DeviceDisconnected;
        }

        /// <summary>
        /// Only OFD2 disconnects are handled. The cached id goes back to default, so later device
        /// lookups find no CPUDevice. Brake state returns to Unknown, so the next valid brake
        /// sample raises DynoBrakeChanged with OldState Unknown. Clearing the exceeded set and
        /// emptying the unlinked limit makes the next limit-status sample reload both limits.
        /// </summary>
        private static void DeviceService_DeviceDisconnected(object sender, DeviceEventArgs e) {
            if (e.ID.Type == (int)DeviceTypeID.OFD2) {
                lock (DeviceConnectedSyncRoot) {
                    _ConnectedDeviceID = new DeviceID();
                }
                lastBrakeSampleValue = BrakeState.Unknown;

                // Locked on LimitsExceeded because the limit properties and the set are guarded by
                // that same lock in the channel handler and the getters.
                lock (LimitsExceeded) {
                    LimitsExceeded.Clear();
                    _DynoSpeedLimit = DimensionedQuantity.Empty;
                }
            }
        }

        /// <summary>
        /// Any OFD2 connection overwrites the cached id, so the most recent OFD2 connection is the
        /// one all other members address.
        /// </summary>
        private static void DeviceService_DeviceConnected(object sender, DeviceEventArgs e) {
            if (e.ID.Type == (int)DeviceTypeID.OFD2) {
                lock (DeviceConnectedSyncRoot) {
                    _ConnectedDeviceID = e.ID;
                }
            }
        }

        #endregion

        #region PENDANT HANDLING

        public const int PENDANT_BUTTON_UP = 0;
        public const int PENDANT_BUTTON_DOWN = 1;

        /// <summary>
        /// Subscribers are kept in plain lists rather than a multicast delegate, so that dispatch
        /// can stop once a handler sets e.Handled.
        /// </summary>
        private static readonly List<PendantButtonHandler> _pendantDownHandlers = new List<PendantButtonHandler>();
        private static readonly List<PendantButtonHandler> _pendantUpHandlers = new List<PendantButtonHandler>();

        /// <summary>
        /// Raises a pendant event directly with a caller-chosen sender, skipping the state tracking
        /// in HandlePendantChannel. Unlike that path, the handlers run while the list lock is held,
        /// so other threads subscribing or unsubscribing wait until dispatch ends.
        /// </summary>
        public static void FirePendantButton(PendantChannelID button, bool down, object sender) {
            if (down) {
                lock (_pendantDownHandlers) {
                    PendantButtonEventArgs e = new PendantButtonEventArgs(button);
                    // The ToArray snapshot lets a handler on this thread change the subscriber
                    // list (Monitor is re-entrant) without breaking the foreach.
                    foreach (PendantButtonHandler handler in _pendantDownHandlers.ToArray()) {
                        handler(sender, e);
                        if (e.Handled) return;
                    }
                }
            } else {
                lock (_pendantUpHandlers) {
                    PendantButtonEventArgs e = new PendantButtonEventArgs(button);
                    foreach (PendantButtonHandler handler in _pendantUpHandlers.ToArray()) {
                        handler(sender, e);
                        if (e.Handled) return;
                    }
                }
            }
        }

        public static event PendantButtonHandler PendantButtonDown {
            // Inserting at index 0 makes the newest subscriber run first. For example, if A
            // subscribes and then B, B sees the press first, and if B sets Handled, A is never
            // called. Remove takes the first match, which is the most recently added copy of a
            // duplicate.
            add { lock (_pendantDownHandlers) _pendantDownHandlers.Insert(0, value); }
            remove { lock (_pendantDownHandlers) _pendantDownHandlers.Remove(value); }
        }

        public static event PendantButtonHandler PendantButtonUp {
            add { lock (_pendantUpHandlers) _pendantUpHandlers.Insert(0, value); }
            remove { lock (_pendantUpHandlers) _pendantUpHandlers.Remove(value); }
        }

        private const int PEND_BUTTON_UNKNOWN = -1;

        /// <summary>
        /// Holds the last known value per pendant channel, indexed by the PendantChannelID cast to
        /// int, so ids must fall in 0..9 or the lookup throws IndexOutOfRangeException.
        /// </summary>
        private static readonly int[] PendantButtons = new int[10];

        /// <summary>
        /// Turns raw pendant channel values into edge events inside the delegate handed to
        /// Antifreeze.BeginInvoke_Async. A change from a known value to 1 fires the down handlers
        /// and a change to 0 fires the up handlers. Repeated values and the first value after
        /// Unknown only update the array. Trace: -1, then 1 stores 1 silently; then 0 stores 0 and
        /// fires up; another 0 does nothing. Other values are stored without firing anything.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void HandlePendantChannel(PendantChannelID pendantId, int value) {
            Antifreeze.BeginInvoke_Async(new MethodInvoker(() => {
                int index = (int)pendantId;

                if (PendantButtons[index] != value) //if the value is new...
                {
                    if (PendantButtons[index] != PEND_BUTTON_UNKNOWN) //(if we're adding a new value)
                    {
                        // IMPORTANT: We need to update the state before invoke.  NEVER invoke and THEN update the state!!
                        PendantButtons[index] = value;
                        if (value == PENDANT_BUTTON_DOWN) {
                            PendantButtonHandler[] mheInvokeList = null;

                            // The handler list is copied under the lock and the handlers are
                            // called outside it, so slow handlers don't block subscription from
                            // other threads.
                            lock (_pendantDownHandlers)
                                mheInvokeList = _pendantDownHandlers.ToArray();

                            PendantButtonEventArgs e = new PendantButtonEventArgs(pendantId);
                            foreach (PendantButtonHandler handler in mheInvokeList) {
                                // Sender is typeof(DynoPortal), not an instance, because the class
                                // is static.
                                handler(typeof(DynoPortal), e);
                                if (e.Handled) break;
                            }
                        } else if (value == PENDANT_BUTTON_UP) {
                            PendantButtonHandler[] mheInvokeList = null;

                            lock (_pendantUpHandlers)
                                mheInvokeList = _pendantUpHandlers.ToArray();

                            PendantButtonEventArgs e = new PendantButtonEventArgs(pendantId);
                            foreach (PendantButtonHandler handler in mheInvokeList) {
                                handler(typeof(DynoPortal), e);
                                if (e.Handled) break;
                            }
                        }
                    } else //(we're setting the first value)
                        PendantButtons[index] = value; //assume new
                } else {
                    PendantButtons[index] = value; //ignore
                }
            }));
        }
        #endregion

        #region LIMITS EXCEEDED STUFF
        /// <summary>
        /// Raised once each time a drum side's status first reaches the active speed limit. It is
        /// not raised again until that side drops below the limit and crosses it again.
        /// </summary>
        public static event LimitsExceededEventHandler DynoLimitExceeded;

        /// <summary>
        /// Holds the limit-status channels (left and/or right) currently at or above the limit. The
        /// set also serves as the lock object guarding both speed-limit properties.
        /// </summary>
        private static readonly HashSet<CPUChannelValueID> LimitsExceeded = new HashSet<CPUChannelValueID>();

        public static Boolean IsSpeedLimitExceeded {
            get {
                lock (LimitsExceeded) {
                    // True while either side is in the exceeded set; the set is cleared on
                    // disconnect, so this returns false then.
                    return (LimitsExceeded.Contains(CPUChannelValueID.LimitsLeftStatus) || LimitsExceeded.Contains(CPUChannelValueID.LimitsRightStatus)) ? true : false;
                }
            }
        }

        /// <summary>
        /// Empty means "not loaded yet". The limit-status handler checks this field alone to decide
        /// whether to load both limits, and disconnect resets it.
        /// </summary>
        private static DimensionedQuantity _DynoSpeedLimit { get; set; } = DimensionedQuantity.Empty;
        private static DimensionedQuantity _DynoSpeedLimitLinked { get; set; } = DimensionedQuantity.Empty;

        /// <summary>
        /// Returns DimensionedQuantity.Empty until the first limit-status sample after connecting
        /// has loaded the limits. Which limit is returned follows the current Linked flag.
        /// </summary>
        public static DimensionedQuantity DynoSpeedLimit {
            get {
                lock (LimitsExceeded) {
                    return Linked ? _DynoSpeedLimitLinked : _DynoSpeedLimit;
                }
            }
        }

        /// <summary>
        /// The branches are checked in order, so the first match wins. "248HS" must stay ahead of
        /// "248", or it would get 160 instead of 250 mph. A model such as "3100" matches "100"
        /// before the StartsWith("3") test and gets 200, not 125. Null or unmatched models keep the
        /// 110 mph default, and the SD12 branch returns that same value.
        /// </summary>
        private static DimensionedQuantity GetDefaultSpeedForModel(string model) {
            //Speed limits per model.
            var speed = new DimensionedQuantity(110, Unit.Speed.mph);
            if (model != null) {
                if (model.Contains("248HS")) {
                    speed = new DimensionedQuantity(250, Unit.Speed.mph);
                } else if (model.Contains("224") || model.Contains("424") || model.Contains("248") || model.Contains("448")) {
                    speed = new DimensionedQuantity(160, Unit.Speed.mph);
                } else if (model.Contains("100") || model.Contains("150") || model.Contains("200") || model.Contains("250")
                    || model.Contains("168") || model.Contains("178") || model.Contains("188") || model.Contains("198")
                    ) {
                    speed = new DimensionedQuantity(200, Unit.Speed.mph);
                } else if (model.StartsWith("3")) {
                    speed = new DimensionedQuantity(125, Unit.Speed.mph);
                } else if (model.Contains("SD12")) {
                    speed = new DimensionedQuantity(110, Unit.Speed.mph);
                }
            }
            return speed;
        }

        /// <summary>
        /// The default speed limit while the drums are linked; it does not depend on the model.
        /// </summary>
        /// <param name="model">the model</param>
        /// <returns>the speed per model</returns>
        private static DimensionedQuantity GetDefaultSpeedLimitLinkedForModel(string model) {
            return new DimensionedQuantity(180, Unit.Speed.mph); //Linked channel: maximum speed 180 MPH.
        }

        #endregion

        #region BRAKE CHANGE STUFF

        /// <summary>
        /// Volatile because it is written from the channel callback and reset from the
        /// device-disconnect callback.
        /// </summary>
        private static volatile BrakeState lastBrakeSampleValue = BrakeState.Unknown;
        public static event DynoBrakeChangedEventHandler DynoBrakeChanged;

        #endregion

        #region CHANNEL MANAGER STUFF
        /// <summary>
        /// Used so that channel values compare as equal to 1 only when they are within 1e-10 of it,
        /// which amounts to an exact match.
        /// </summary>
        private static double TOLERANCE = 0.0000000001d;

        /// <summary>
        /// Recomputed from the two Linx channels on each of their samples, so a value set from
        /// outside lasts only until the next Linx sample arrives.
        /// </summary>
        public static Boolean Linked { get; set; } = false;
        private static Int32 linkStatus0 = 0;
        private static Int32 linkStatus1 = 0;

        /// <summary>
        /// Dispatches every channel change. Device brake samples drive DynoBrakeChanged,
        /// limit-status samples drive the exceeded set and DynoLimitExceeded, and Linx samples
        /// drive Linked. Pendant samples with file index 255 go to HandlePendantChannel.
        /// Afterwards, independent of source type, samples on SoftwareDefinedRpmChannel are
        /// forwarded to the device.
        /// </summary>
        private static void ChannelManager_ChannelChanged(ChannelID chanID, Sample sample) {
            switch (chanID.SourceType) {
                case SourceTypeID.Device: {
                    switch ((CPUChannelValueID)chanID.SourceChannel) {
                        case CPUChannelValueID.BrakeState: {
                                if (sample.IsValid()) {
                                    // The float sample is cast to BrakeState, and an event fires
                                    // only when that cast differs from the last stored state. The
                                    // field is updated before invoking so a handler reading state
                                    // sees the new value.
                                    if ((BrakeState)sample.Value != lastBrakeSampleValue) {
                                        BrakeState oldState = lastBrakeSampleValue;
                                        lastBrakeSampleValue = (BrakeState)sample.Value;

                                        var hand = DynoBrakeChanged;
                                        hand?.Invoke(typeof(DynoPortal), new BrakeChangedEventArgs { NewState = (BrakeState)sample.Value, OldState = oldState });
                                    }
                                } else {
                                    // An invalid sample resets to Unknown without an event, so the
                                    // next valid sample reports a change from Unknown even if its
                                    // state equals the one seen before.
                                    lastBrakeSampleValue = BrakeState.Unknown;
                                }
                                break;
                            }
                        case CPUChannelValueID.LimitsLeftStatus:
                        case CPUChannelValueID.LimitsRightStatus: {
                                var eventOccurred = false;
                                DimensionedQuantity limit = DimensionedQuantity.Empty;
                                // TryEnter does not wait. If another thread holds the set (a
                                // getter, a disconnect or another limit sample), this sample is
                                // skipped entirely: no add, no remove and no event.
                                if (Monitor.TryEnter(LimitsExceeded)) {
                                    try {
                                        var speedLimit = _DynoSpeedLimit;
                                        // Loading and comparing are separate passes. The sample
                                        // that finds the limits empty only loads them and is not
                                        // compared; comparison begins with the next sample.
                                        if (speedLimit.IsValid()) {
                                            limit = Linked ? _DynoSpeedLimitLinked : _DynoSpeedLimit;
                                            if (sample.IsValid()) {
                                                // The raw sample value is compared against the limit
                                                // in its selected unit, so both must be in the same
                                                // unit. With a 160 limit: 150 removes the side, 161
                                                // adds it and raises the event, 170 changes nothing,
                                                // and 155 removes it again.
                                                if (sample.Value >= limit.AsSelectedUnit) {
                                                    // HashSet.Add returns false when the side is already
                                                    // present, which keeps the event to one per
                                                    // crossing.
                                                    if (LimitsExceeded.Add((CPUChannelValueID)chanID.SourceChannel)) {
                                                        eventOccurred = true;
                                                    }
                                                } else {
                                                    LimitsExceeded.Remove((CPUChannelValueID)chanID.SourceChannel);
                                                }
                                            }
                                        } else {
                                            //The default model.
                                            var speedLimitDefault = GetDefaultSpeedForModel(null);
                                            // The null-model defaults (110 and 180 mph) stand in
                                            // if no CPUDevice is found or reading its model
                                            // throws.
                                            var speedLimitLinkedDefault = GetDefaultSpeedLimitLinkedForModel(null);

                                            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
                                            if (dynoDevice != null) {
                                                try {
                                                    speedLimitDefault = GetDefaultSpeedForModel(dynoDevice.Model);
                                                    speedLimitLinkedDefault = GetDefaultSpeedLimitLinkedForModel(dynoDevice.Model);

                                                    //Then try to get limit from Datafile
                                                    DataFile df = dynoDevice.ReadDataFile();
                                                    if (df != null) {
                                                        LimitsConfig limitsConfig = df.GetConfigurationByType<LimitsConfig>();
                                                        if (limitsConfig != null) {
                                                            // A zero in the datafile means the model default is
                                                            // kept. For example, a "424" with MaxSpeed 0 stays
                                                            // at 160 mph, while MaxSpeed 140 gives 140 mph.
                                                            // Datafile values are always taken as mph.
                                                            if (limitsConfig.MaxSpeed != 0)
                                                                speedLimitDefault = new DimensionedQuantity(limitsConfig.MaxSpeed, Unit.Speed.mph);
                                                            if (limitsConfig.MaxSpeedLinked != 0)
                                                                speedLimitLinkedDefault = new DimensionedQuantity(limitsConfig.MaxSpeedLinked, Unit.Speed.mph);
                                                        }
                                                    }
                                                } catch (Exception ex) {
                                                    // A failure here keeps whatever was assigned before
                                                    // it, such as the model defaults if ReadDataFile
                                                    // throws, and those are still stored below.
                                                    Logger.Log(ex, "Unable to read datafile for limits config.");
                                                }

                                                // Stored only when a device was found. Otherwise
                                                // both limits stay empty and the next limit-status
                                                // sample tries again.
                                                _DynoSpeedLimit = speedLimitDefault;
                                                _DynoSpeedLimitLinked = speedLimitLinkedDefault;
                                            }
                                        }
                                    } finally {
                                        Monitor.Exit(LimitsExceeded);
                                    }
                                }

                                // Raised after the lock is released, so handlers don't run while
                                // LimitsExceeded is held. The message is the localized warning
                                // followed by the limit rounded to whole units, e.g. "160 mph".
                                if (eventOccurred) {
                                    var hand = DynoLimitExceeded;
                                    hand?.Invoke(typeof(DynoPortal), new LimitsExceededEventArgs { Message = String.Format("{0}  {1:F0} {2}", "SpeedWarning".Localize(), limit.AsSelectedUnit, limit.SelectedUnitAbbreviation), LimitChannel = chanID, Limit = limit, Evidence = sample });
                                }
                                break;
                            }
                        case CPUChannelValueID.Linx0:
                            // The value is truncated to int, and the drums count as linked when
                            // either Linx channel reads exactly 1.
                            linkStatus0 = (int)sample.Value;
                            Linked = linkStatus0 == 1 || linkStatus1 == 1;
                            break;
                        case CPUChannelValueID.Linx1:
                            linkStatus1 = (int)sample.Value;
                            Linked = linkStatus0 == 1 || linkStatus1 == 1;
                            break;
                    }
                    break;
                }
                case SourceTypeID.Pendant: {
                    // Only pendant channels carrying file index 255 are passed on; any other file
                    // index is ignored.
                    if (chanID.FileIndex == 255) {
                        HandlePendantChannel((PendantChannelID)chanID.SourceChannel, (int)sample.Value);
                    }
                    break;
                }
            }
            if (chanID == SoftwareDefinedRpmChannel && sample.IsValid()) {
                var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
                // The unconverted value is sent with its own unit id, so the device receives the
                // source reading in its original unit and with its original timestamp. The call is
                // skipped when no CPUDevice is connected.
                dynoDevice?.SendRPM(new DimensionedQuantity(sample.UnconvertedValue, sample.UnitId), sample.Time);
            }
        }

        #endregion

        // Device Configuration Stuff
        #region DEVICE CONFIGURATION

        private static readonly object DeviceConnectedSyncRoot = new object();
        /// <summary>
        /// Default DeviceID while no OFD2 is connected. Reads and writes go through
        /// DeviceConnectedSyncRoot.
        /// </summary>
        private static DeviceID _ConnectedDeviceID;
        /// <summary>
        /// Throws instead of returning false, unlike the Set* driver commands further down.
        /// </summary>
        public static void WriteSerialNumber(string sn) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice == null) {
                throw new InvalidOperationException("Cannot write SN, device is not connected!");
            }
            dynoDevice.WriteSerialNumber(sn);
        }
        public static void SetLocation(string location) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice == null) {
                throw new InvalidOperationException("Cannot write location, device is not connected!");
            }
            dynoDevice.Location = location;
        }
        /// <summary>
        /// Decodes the driver's raw bytes as ASCII, then strips NUL padding and whitespace. For
        /// example, bytes for "AB12" followed by two zero bytes give "AB12". Throws if no CPUDevice
        /// is connected or its driver is not a CPUDriver.
        /// </summary>
        public static string ReadSerialNumber() {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice == null) {
                throw new InvalidOperationException("Cannot read SN, device is not connected!");
            }
            if (dynoDevice.GetDriver() is CPUDriver driver) {
                var byteData = driver.ReadSerialNumber();
                return System.Text.Encoding.ASCII.GetString(byteData).Trim('\0').Trim();
            } else {
                throw new InvalidOperationException("The CPU's driver is not a CPUDriver!");
            }
        }

        /// <summary>
        /// Searches the attached list, not the connected list, for an OFD2 whose info Guid matches.
        /// It returns a default DeviceID when none matches, so callers compare the result with
        /// default.
        /// </summary>
        public static DeviceID IsAttached(Guid guid) {
            DeviceID ret = new DeviceID();
            foreach (DeviceID id in DeviceService.GetAttached()) {
                if (id.Type == (int)DeviceTypeID.OFD2 && GetDeviceInfo(id).Guid == guid) {
                    ret = id;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Asks DeviceService directly instead of using the cached id, so it is true whenever any
        /// OFD2 is connected.
        /// </summary>
        public static Boolean IsConnected() {
            foreach (DeviceID id in DeviceService.GetConnected())
                if (id.Type == (int)DeviceTypeID.OFD2)
                    return true;
            return false;
        }

        /// <summary>
        /// Compares against the cached connected device only. When that device's info is null, the
        /// pattern test fails and the result is false.
        /// </summary>
        public static Boolean IsConnected(Guid guid) {
            if (GetDeviceInfo() is CPUDeviceInfo info && info.Guid == guid) {
                return true;
            }
            return false;
        }

        public static DeviceID GetConnectedDeviceID() {
            lock (DeviceConnectedSyncRoot) {
                return _ConnectedDeviceID;
            }
        }

        public static CPUDeviceInfo GetDeviceInfo()
            => GetDeviceInfo(GetConnectedDeviceID());

        /// <summary>
        /// The explicit cast throws InvalidCastException when the info is non-null but not a
        /// CPUDeviceInfo.
        /// </summary>
        public static CPUDeviceInfo GetDeviceInfo(DeviceID id)
            => (CPUDeviceInfo)DeviceService.GetDeviceInfo(id);

        /// <summary>
        /// Returns null when no CPUDevice is connected; forceRefresh is passed through to
        /// ReadDataFile.
        /// </summary>
        public static DataFile GetDataFile(Boolean forceRefresh = false) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                return dynoDevice.ReadDataFile(forceRefresh);
            }
            return null;
        }

        /// <summary>
        /// Progress goes to bw.ReportProgress, which throws unless the worker was created with
        /// WorkerReportsProgress enabled. Returns true once WriteDataFile returns, and false when
        /// no CPUDevice is connected.
        /// </summary>
        public static Boolean SendDynoDataFile(DataFile dynoDataFile, BackgroundWorker bw) {
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                dynoDevice.WriteDataFile(dynoDataFile, bw.ReportProgress);
                retVal = true;
            }

            return retVal;
        }

        public static Boolean SendDynoDataFile(DataFile dynoDataFile, ProgressDelegate progressDelegate) {
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                dynoDevice.WriteDataFile(dynoDataFile, progressDelegate);
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// These accessors look a section up by its fixed name. Because of the "as" cast, the
        /// result is null when the section returned is not of the expected type, so callers must
        /// check for null.
        /// </summary>
        public static RetarderConfig GetRetarderConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Retarder") as RetarderConfig;

        public static UserAnalogConfig GetUserAnaConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("User Analog") as UserAnalogConfig;

        /// <summary>
        /// Returns the result of SetConfigurationByName. The setter must use the same section name
        /// as its matching getter.
        /// </summary>
        public static Boolean SetUserAnalogConfig(DataFile dynoDataFile, UserAnalogConfig config)
            => dynoDataFile.SetConfigurationByName(config, "User Analog");

        public static LoadControlConfig GetLoadControlConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Load Control") as LoadControlConfig;

        public static void SetLoadControlConfig(DataFile dynoDataFile, LoadControlConfig lcConfig)
            => dynoDataFile.SetConfigurationByName(lcConfig, "Load Control");

        public static RPMConfig GetRPMConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("RPM") as RPMConfig;

        public static VersionConfig GetVersionConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Configuration Version") as VersionConfig;

        public static Drum1Config GetDrum1Config(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Drum 1") as Drum1Config;

        public static Drum2Config GetDrum2Config(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Drum 2") as Drum2Config;

        public static LimitsConfig GetLimitsConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("Limits Configuration") as LimitsConfig;

        public static SystemConfig GetSystemConfig(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("System") as SystemConfig;

        public static void SetSystemConfig(DataFile dynoDataFile, SystemConfig systemConfig)
            => dynoDataFile.SetConfigurationByName(systemConfig, "System");

        public static V4Config GetV4Config(DataFile dynoDataFile)
            => dynoDataFile.GetConfigurationByName("V4 Datafile Configuration") as V4Config;

		public static void SetV4Config(DataFile dynoDataFile, V4Config v4Config)
			=> dynoDataFile.SetConfigurationByName(v4Config, "V4 Datafile Configuration");

        /// <summary>
        /// Throws NullReferenceException if the datafile has no "System" section of type
        /// SystemConfig.
        /// </summary>
        public static String GetDynoModel(DataFile dynoDataFile) {
            return GetSystemConfig(dynoDataFile).Model;
        }
        #endregion

        // Device Driver / Device Service Stuff
        #region DEVICE DRIVER / DEVICE SERVICE

        public static Boolean SetSampling(Boolean state) {
            // The Set* commands share one pattern: they return false when no CPUDevice is
            // connected or its driver isn't a CPUDriver, and true once the driver call returns.
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    driver.SetSampling(state);
                    retVal = true;
                }
            }

            return retVal;
        }

        public static Boolean SetBrake(Boolean state) {
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    // The brake flag is sent to the driver as its stop command.
                    driver.SetStop(state);
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the latest sample from the channel, not the driver. It is true only when a valid
        /// sample equals 1, and false when disconnected, when the channel is unavailable or when
        /// the sample is invalid.
        /// </summary>
        public static Boolean GetLinx(Int32 idx) {
            Boolean lret = false;

            if (IsConnected()) {
                DeviceID deviceID = GetConnectedDeviceID();

                // The channel id is Linx0 plus idx * 2, so idx 0 reads Linx0 and idx 1 reads the
                // channel two ids past it.
                ChannelID vChID = new ChannelID(SourceTypeID.Device, deviceID.Index, (uint)CPUChannelValueID.Linx0 + (uint)(idx * 2), ChannelTypeID.Scalar, 255);

                if (vChID.IsAvailable()) {
                    Sample chSample = ChannelManager.GetChannelLatestSample(vChID);
                    if (chSample.IsValid()) {
                        lret = Math.Abs(chSample.Value - 1.0f) < TOLERANCE;
                    }
                }
            }

            return lret;
        }

        /// <summary>
        /// Same channel-read pattern as GetLinx, applied to the shop-air state channel.
        /// </summary>
        public static Boolean GetShopAir() {
            Boolean lret = false;

            if (IsConnected()) {
                DeviceID deviceID = GetConnectedDeviceID();

                ChannelID vChID = new ChannelID(SourceTypeID.Device, deviceID.Index, (uint)CPUChannelValueID.ShopAirState, ChannelTypeID.Scalar, 255);

                if (vChID.IsAvailable()) {
                    Sample chSample = ChannelManager.GetChannelLatestSample(vChID);
                    if (chSample.IsValid()) {
                        lret = Math.Abs(chSample.Value - 1.0f) < TOLERANCE;
                    }
                }
            }

            return lret;
        }

        /// <summary>
        /// Same channel-read pattern as GetLinx, applied to the e-stop state channel.
        /// </summary>
        public static Boolean GetEstop() {
            Boolean lret = false;

            if (IsConnected()) {
                DeviceID deviceID = GetConnectedDeviceID();

                ChannelID vChID = new ChannelID(SourceTypeID.Device, deviceID.Index, (uint)CPUChannelValueID.EStopState, ChannelTypeID.Scalar, 255);

                if (vChID.IsAvailable()) {
                    Sample chSample = ChannelManager.GetChannelLatestSample(vChID);
                    if (chSample.IsValid()) {
                        lret = Math.Abs(chSample.Value - 1.0f) < TOLERANCE;
                    }
                }
            }

            return lret;
        }

        /// <summary>
        /// Reads the brake channel as a Boolean, true only when the latest valid value is 1. This
        /// is separate from the BrakeState tracked for DynoBrakeChanged.
        /// </summary>
        public static Boolean GetBrake() {
            Boolean lret = false;

            if (IsConnected()) {
                DeviceID deviceID = GetConnectedDeviceID();

                ChannelID vChID = new ChannelID(SourceTypeID.Device, deviceID.Index, (uint)CPUChannelValueID.BrakeState, ChannelTypeID.Scalar, 255);

                if (vChID.IsAvailable()) {
                    Sample chSample = ChannelManager.GetChannelLatestSample(vChID);
                    if (chSample.IsValid()) {
                        lret = Math.Abs(chSample.Value - 1.0f) < TOLERANCE;
                    }
                }
            }

            return lret;
        }

        public static Boolean SetLoadControlOnOrOff(Boolean state) {
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    // Convert.ToByte turns true into 1 and false into 0.
                    driver.SetLoadControlOnOrOff(Convert.ToByte(state));
                    retVal = true;
                }
            }

            return retVal;
        }

        public static Boolean SetRpmSource(DynoRPMSource source) {
            Boolean retVal = false;

            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    driver.SetRPMSource((int)source);
                    retVal = true;
                }
            }

            return retVal;
        }

        public static DynoRPMSource GetRpmSource() {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    // Only the low byte of the driver's value is used before it is cast to the
                    // enum.
                    return (DynoRPMSource)(byte)driver.GetRPMSource();
                }
            }

            return default(DynoRPMSource); // This is right, if we're not connected we should assume the default RPM source.
        }

        /// <summary>
        /// Throws when unavailable, where the Set* methods above return false.
        /// </summary>
        public static void SetRpmGearRatio(Single gearRatio) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    driver.SetRpmGearRatio(gearRatio);
                }
                else {
                    throw new InvalidOperationException("The CPU's driver is not a CPUDriver!");
                }

            }
            else {
                throw new InvalidOperationException("CPU not connected or is not a valid CPUDevice.");
            }
        }

        /// <summary>
        /// Returns 0 when no CPUDevice or CPUDriver is present, so a result of 0 can't be told
        /// apart from a disconnected device.
        /// </summary>
        public static Single GetRpmGearRatio() {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    return driver.GetRpmGearRatio();
                }
            }
            return 0f;
        }

        public static void SetAuxRpm(int value, DateTime timestamp) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    driver.SetAuxRPM(value, timestamp);
                }
                else {
                    throw new InvalidOperationException("The CPU's driver is not a CPUDriver!");
                }
            }
            else {
                throw new InvalidOperationException("CPU not connected or is not a valid CPUDevice.");
            }
        }

        public static void SetLoadControl(LoadControlParams parameters) {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    driver.SetLoadControl(parameters);
                }
                else {
                    throw new InvalidOperationException("The CPU's driver is not a CPUDriver!");
                }
            }
            else {
                throw new InvalidOperationException("CPU not connected or is not a valid CPUDevice.");
            }
        }

        /// <summary>
        /// Returns null when no CPUDevice or CPUDriver is present.
        /// </summary>
        public static LoadControlParams GetLoadControl() {
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID()) as CPUDevice;
            if (dynoDevice != null) {
                if (dynoDevice.GetDriver() is CPUDriver driver) {
                    return driver.GetLoadControl();
                }
            }
            return null;
        }

        #region IP ADDRESS / NETWORK STUFF

        /// <summary>
        /// Sets every host bit by ORing each address byte with its inverted mask byte. A mask byte
        /// of 255 keeps the address byte, and a mask byte of 0 turns any address byte into 255.
        /// Mixing IPv4 and IPv6 lengths throws ArgumentException.
        /// </summary>
        private static IPAddress GetBroadcastAddress(IPAddress address, IPAddress subnetMask) {
            Byte[] addressBytes = address.GetAddressBytes();
            Byte[] maskBytes = subnetMask.GetAddressBytes();

            if (addressBytes.Length != maskBytes.Length) {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            Byte[] broadcastBytes = new Byte[addressBytes.Length];
            for (int i = 0; i < broadcastBytes.Length; i++) {
                broadcastBytes[i] = (Byte)(addressBytes[i] | (maskBytes[i] ^ 255));
            }
            return new IPAddress(broadcastBytes);
        }

        /// <summary>
        /// Clears the host bits by ANDing each byte with its mask byte. A mask byte of 255 keeps
        /// the byte, and 0 zeroes it.
        /// </summary>
        private static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask) {
            Byte[] addressBytes = address.GetAddressBytes();
            Byte[] maskBytes = subnetMask.GetAddressBytes();

            if (addressBytes.Length != maskBytes.Length) {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            Byte[] networkBytes = new Byte[addressBytes.Length];
            for (int i = 0; i < networkBytes.Length; i++) {
                networkBytes[i] = (Byte)(addressBytes[i] & maskBytes[i]);
            }
            return new IPAddress(networkBytes);
        }

        /// <summary>
        /// Both addresses are masked with the same mask, so they match only when their network
        /// parts are equal.
        /// </summary>
        private static Boolean IsInSameSubnet(IPAddress address2, IPAddress address, IPAddress subnetMask) {
            IPAddress network1 = GetNetworkAddress(address, subnetMask);
            IPAddress network2 = GetNetworkAddress(address2, subnetMask);
            return network1.Equals(network2);
        }

        #endregion
        #endregion

        /// <summary>
        /// FirstOrDefault yields a default DeviceID when no bootloader device (OFD3_BL) is
        /// connected. Comparing the int forms with default therefore makes this true only while one
        /// is connected.
        /// </summary>
        public static Boolean IsBootMode
            => (int)DeviceService.GetConnected().FirstOrDefault(d => d.Type == (Int32)DeviceTypeID.OFD3_BL) != (int)default(DeviceID);

        /// <summary>
        /// Closes the cached connection, and throws when no OFD2 is connected rather than doing
        /// nothing.
        /// </summary>
        public static void Disconnect() {
            if (DynoPortal.IsConnected()) {
                DeviceService.Connections.Close(DynoPortal.GetConnectedDeviceID());
            } else {
                throw new InvalidOperationException("Dyno is not connected, cannot disconnect.");
            }
        }

        public static Boolean EnterBootMode() {
            Boolean enteredBootMode = false;
            if (DynoPortal.IsConnected()) {
                DeviceID devID = DynoPortal.GetConnectedDeviceID();
                // Casting through CPUBaseDevice gives the same result as casting straight to
                // CPUDevice: null for anything that isn't a CPUDevice.
                var dynoDevice = DeviceService.GetDevice(devID) as CPUBaseDevice as CPUDevice;
                if (dynoDevice != null) {
                    var cpuDriver = dynoDevice.GetDriver() as CPUDriver;
                    if (cpuDriver != null) {
                        // Returns true once the jump command has been issued.
                        cpuDriver.JumpMainToBootloader();
                        enteredBootMode = true;
                    }
                }
            }
            return enteredBootMode;
        }

        /// <summary>
        /// Defaults to true and returns false only when a load-control section exists with zero
        /// retarders on both drums. No device, no datafile or no section all count as having a
        /// retarder.
        /// </summary>
        public static Boolean DynoHasRetarder() {
            Boolean hasRetarder = true;
            DataFile df = DynoPortal.GetDataFile();
            if (df != null) {
                LoadControlConfig lcConfig = DynoPortal.GetLoadControlConfig(df);
                if (lcConfig != null) {
                    if (lcConfig.RetardersPerDrum1 == 0 && lcConfig.RetardersPerDrum2 == 0) {
                        hasRetarder = false;
                    }
                }
            }
            return hasRetarder;
        }

        public static Sample GetDrumSpeed() {
            Sample retVal = null;
            DeviceID dev = GetConnectedDeviceID();
            // Returns null unless the cached device is an OFD2 and TryGetChannelLatestSample
            // succeeds on its drum RPM range channel.
            if ((dev.Type == (int)DeviceTypeID.OFD2) && ChannelManager.TryGetChannelLatestSample(new ChannelID(SourceTypeID.Device, dev.Index, (uint)CPUChannelValueID.DrumRPM, ChannelTypeID.Range, 255), 10, out Sample smp)) {
                retVal = smp;
            }
            return retVal;
        }

        /// <summary>
        /// Checks firmware version against a minimum per feature. For example, firmware 1.2
        /// supports GearRatio (needs 1.1 or later) but not SoftwareRpm (needs 1.4 or later).
        /// Unlisted features, no device, or info that isn't a CPUDeviceInfo all give false.
        /// </summary>
        public static Boolean IsFeatureSupported(DynoFeature feature) {
            Boolean retVal = false;
            var dynoDevice = DeviceService.GetDevice(GetConnectedDeviceID());
            if (dynoDevice != null) {
                if (dynoDevice.GetInfo() is CPUDeviceInfo info) {
                    switch(feature) {
                        case DynoFeature.GearRatio:
                            retVal = info.FirmwareVersion >= new Version(1, 1);
                            break;
                        case DynoFeature.SoftwareRpm:
                            retVal = info.FirmwareVersion >= new Version(1, 4);
                            break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The first parameter receives typeof(DynoPortal) when DynoBrakeChanged is raised, despite
        /// its name.
        /// </summary>
        public delegate void DynoBrakeChangedEventHandler(object eventArgs, BrakeChangedEventArgs e);
        public delegate void LimitsExceededEventHandler(object sender, LimitsExceededEventArgs e);
    }
}
