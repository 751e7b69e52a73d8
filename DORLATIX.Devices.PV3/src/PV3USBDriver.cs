using DZX.Devices.USB;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DORLATIX.Diagnostics;
using DORLATIX.Design;
using DZX.Devices.Watchers;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Utils;
using DORLATIX.Devices.Drivers;
using System.Collections.Generic;
using DORLATIX.Reflash.control;
using DORLATIX.Reflash.data;
using System.Drawing;

namespace DORLATIX.Devices.PV3
{
    public class PostChannelsEventArgs : EventArgs
    {
        public Pv3Message Pv3Message { get; }

        public PostChannelsEventArgs(Pv3Message msg)
        {
            Pv3Message = msg;
        }
    }

    public class VehicleInfoEventArgs : EventArgs
    {
        public PVVehicleInfo VehicleInfo { get; set; }
        public VehicleInfoEventArgs(PVVehicleInfo info)
        {
            VehicleInfo = info;
        }
    }

    /// <summary>
    /// This class is a driver for PV3 that still uses the class library for comms.
    /// </summary>
    public class PV3USBDriver : DeviceDriver
    {
        #region Attributes
        /// <summary>
        /// Owns the USB transport; every device operation here delegates to it, and disposal
        /// unsubscribes from and disposes it.
        /// </summary>
        private PV3USBLightDriver _usbLightDriver = null;
        internal PV3USBLightDriver LightDriver { get { return _usbLightDriver; } }
        // WARNING: Single source of truth for all currently added channels to library, as well as sync object
        private HashSet<ChannelID> addedIDs = new HashSet<ChannelID>();
        private DateTime lastChannelStreamTime = DateTime.MinValue;
        private DateTime lastVehicleInfoRequestTime = DateTime.MinValue;
        #endregion

        public PV3USBDriver(IDevice device, string path) : base(device, path)
        {
            _usbLightDriver = new PV3USBLightDriver(path);

            // Set Up with the light driver
            _usbLightDriver.OnConnectedChanged += USBDevice_ConnectedChanged; // Sub to event for handling disconnect.
            _usbLightDriver.PostChannelsEvent += PV3USBLightDriver_OnPostChannels; // Sends channels to the DLL
            _usbLightDriver.OnVehicleInfoGotten += PV3USBLightDriver_OnVehicleInfoGotten; // Sends vehicle information (tunecompat) to the device lib
            _usbLightDriver.OnChannelsUpdated += PV3USBLightDriver_OnChannelsUpdated; // Tells the library to refresh the current channel definition.
        }

        public static string[] GetAttachedDevicePaths()
        {
            return PV3USBLightDriver.GetAttachedDevicePaths();
        }

        /// <summary>
        /// Handler called by the underlying device when connection status changes.
        /// </summary>
        private void USBDevice_ConnectedChanged(object sender, EventArgs e)
        {
            // Dispose our driver.
            if (!_usbLightDriver.Connected())
            {
                try
                {
                    // Will dispose this device driver.
                    Device.UninstallDriver(Path);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "Error uninstalling PV3 driver.");
                }
            }
        }

        /// <summary>
        /// Handler for the device detached event.
        /// </summary>
        public void SetDeviceDisconnectNotifier(object sender, DeviceDetachedEventArgs args) { }

        #region Handlers
        /// <summary>
        /// Handler for the PostChannels events of the USBLightDriver
        /// </summary>
        private void PV3USBLightDriver_OnPostChannels(object sender, PostChannelsEventArgs e)
        {
            // Samples are dropped while no channel info has been installed, since PostChannels
            // could not match any sample to a channel ID.
            lock (addedIDs)
            {
                if (addedIDs.Count > 0)
                {
                    PostChannels(e.Pv3Message.Data, e.Pv3Message.Timestamp);
                }
            }
        }

        /// <summary>
        /// Gets a tunecompat from the PV3 and extracts it.
        /// Handler for the PV3USBLightDriver.OnVehicleInfoGotten
        /// </summary>
        private void PV3USBLightDriver_OnVehicleInfoGotten(object sender, VehicleInfoEventArgs e)
        {
            // Must run before ConnectedVIN is set; a null VehicleInfo passes null here, which
            // clears channels and the tune compat just as a disconnect would.
            HandleTunecompat(e.VehicleInfo?.TuneCompat);

            if (e.VehicleInfo != null)
            {
                ConnectedVIN = e.VehicleInfo.Vin;
            }
            else
            {
                ConnectedVIN = "";
            }
        }
        private readonly object _TuneCompatSync = new object();
        private string _TuneCompat;
        private readonly object ConnectedVINSync = new object();
        private string _ConnectedVIN = "";
        /// <summary>
        /// Tunecompat of attached ecu
        /// </summary>
        public string TuneCompatibility
        {
            get
            {
                lock (_TuneCompatSync)
                {
                    return _TuneCompat;
                }
            }
            private set
            {
                lock (_TuneCompatSync)
                {
                    _TuneCompat = value;
                }
            }
        }

        public string ConnectedVIN
        {
            get
            {
                lock (ConnectedVINSync)
                {
                    return _ConnectedVIN;
                }
            }
            private set
            {
                lock (ConnectedVINSync)
                {
                    _ConnectedVIN = value;
                }
            }
	    }

        /// <summary>
        /// Handle tunecompat changes.  
        /// Removes channels, loads tunecompat, and reads new channel info.
        /// Called regardless if tunecompat changed.
        /// </summary>
        /// <param name="tuneCompat">TuneCompat from vehicle info, or null if no ecu connected</param>
        private void HandleTunecompat(string tuneCompat)
        {
            string oldTC = null;
            // The lock is re-entrant, so the nested property locks are fine; holding it across
            // read and write makes the swap atomic against another caller of this method.
            lock (_TuneCompatSync)
            {
                oldTC = TuneCompatibility;
                TuneCompatibility = tuneCompat;
            }

            // A null value always takes this branch, even when the old value was also null, so
            // clearing twice still calls RemoveChannels.
            if (tuneCompat == null || !tuneCompat.Equals(oldTC))
            {
                // Something changed
                RemoveChannels();
                // The old tune compat is released before the new one is registered, so the
                // definition manager never sees two tune compats from this driver at once.
                if (oldTC != null)
                {
                    DefinitionManager.RemoveConnectedTuneCompat(oldTC);
                }
                if (tuneCompat != null)
                {
                    DefinitionManager.AddConnectedTuneCompat(tuneCompat);

                    Logger.Log("PV3 Detected ECM, Tune Compat {0}".format(tuneCompat));
                    // Channel info is read asynchronously, so the caller returns before channels
                    // exist; until AddChannels runs, addedIDs is empty and streamed samples are
                    // skipped.
                    Antifreeze.BeginInvoke_Async(async () =>
                    {
                        try
                        {
                            var capres = await LightDriver.ReadChannelInfoData();
                            switch ((PV3CommandResult)capres.Result)
                            {
                                case PV3CommandResult.OK:
                                    AddChannels(capres.Data);
                                    break;
                                default:
                                    Logger.Log("Unable to read PV3 channel info: " + capres);
                                    // On failure the tune compat is cleared, so the next vehicle
                                    // info reporting the same tune compat counts as a change and
                                    // retries the read.
                                    HandleTunecompat(null); //Clear our TuneCompat
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "Error reading/intalling channels in PV3 driver.");
                            HandleTunecompat(null); //Clear our TuneCompat
                        }
                    });
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Override of the Dispose(bool disposing) function called when this class is unloaded.
        /// </summary>
        protected override void OnDisposingManaged()
        {
            // Handlers are detached before the light driver is disposed, so no event can re-enter
            // this driver while it is torn down.
            _usbLightDriver.OnConnectedChanged -= USBDevice_ConnectedChanged;
            _usbLightDriver.PostChannelsEvent -= PV3USBLightDriver_OnPostChannels;
            _usbLightDriver.OnVehicleInfoGotten -= PV3USBLightDriver_OnVehicleInfoGotten;
            _usbLightDriver.OnChannelsUpdated -= PV3USBLightDriver_OnChannelsUpdated;
            _usbLightDriver.Dispose();

            // Releases the tune compat from the definition manager and removes this driver's
            // channels from the library.
            HandleTunecompat(null);
            ConnectedVIN = "";
            base.OnDisposingManaged();
        }

        /// <summary>
        /// Requests the vehicle info from the PV3 device.
        /// </summary>
        public void TickHandler()
        {
            try
            {
                LightDriver.RequestVehicleInfo();
            }
            catch (Exception ex)
            {
                Logger.E(ex, "Failed to request vehicle info from PV3!");
            }
        }

        private void PV3USBLightDriver_OnChannelsUpdated(object sender, EventArgs e)
        {
            // A changed channel definition is handled like a disconnect; the next vehicle info
            // then reports a tune compat that differs from null and triggers a fresh channel read.
            HandleTunecompat(null);
        }

        internal Task<PV3CommandResult> LockPairInfo(string vin, string ecuSn, string tuneCompat, string checksumCompat)
        {
            return _usbLightDriver.SetPairInfo(vin, ecuSn, tuneCompat, checksumCompat);
        }

        internal Task<PairedVehicle> GetPairedDevices()
        {
            return _usbLightDriver.GetPairedDevices();
        }

        /// <summary>
        /// Pack = 1 keeps the fields byte-adjacent, so the layout is 4 + 20*4 + 8 + 11 = 103 bytes
        /// with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct PV3_OBD_VEHICLE_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 Version;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] VIN;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] TuneCOMPAT;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Model;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] ECUSn;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] ECUPatchNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public byte[] ECUModel;
        };
        /// <summary>
        /// With Pack = 1 this is 3 one-byte header fields plus the 103-byte vehicle info, 106 bytes
        /// in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct PV3_USB_VEH_INFO_RESPONSE
        {
            [MarshalAs(UnmanagedType.U1)]
            public PV3USBCommand Command;
            [MarshalAs(UnmanagedType.U1)]
            public PV3CommandResult Result;
            [MarshalAs(UnmanagedType.U1)]
            public byte SequenceNumber;
            public PV3_OBD_VEHICLE_INFO VehicleInfo;
        }

        internal PV3CommandResult Connect()
        {
            return _usbLightDriver.Connect();
        }

        internal Task<Guid> ReadDeviceGUID()
        {
            return _usbLightDriver.ReadDeviceGUID();
        }

        internal Task<string> ReadSerialNumber()
        {
            return _usbLightDriver.ReadSerialNumber();
        }

        internal Task<string> ReadStockCode()
        {
            return _usbLightDriver.ReadStockCode();
        }

        internal Task<byte[]> GetUnlockSeed()
        {
            return _usbLightDriver.GetUnlockSeed();
        }

        internal Task UnpairDevice(byte[] key)
        {
            return _usbLightDriver.UnpairDevice(key);
        }

        internal Task<byte[]> GetFactoryResetSeed()
        {
            return _usbLightDriver.GetFactoryResetSeed();
        }

        internal Task FactoryResetDevice(byte[] key)
        {
            return _usbLightDriver.FactoryResetDevice(key);
        }

        /// <summary>
        /// The cancellation token is accepted but not passed to the light driver.
        /// </summary>
        internal Task WriteECU(byte[] fileData,string filename, PV3ProgressDelegate pd, CancellationToken token)
        {
            return _usbLightDriver.WriteECU(fileData, filename, pd);
        }

        internal Task<Pv3Blob> ReadECU(PV3ProgressDelegate pd, CancellationToken token)
        {
            return _usbLightDriver.ReadECU(pd, token);
        }

        public Task WriteProductionInfo(byte[] productionInfoBlob)
        {
            return _usbLightDriver.WriteProductionInfo(productionInfoBlob);
        }

        #region ECU_Operations

        /// <summary>
        /// Header layout matches the vehicle info response: command, result and sequence bytes,
        /// followed by the operation byte and two 32-bit progress counters, 12 bytes packed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct PV3_ECU_FLASH_PROGRESS
        {
            [MarshalAs(UnmanagedType.U1)]
            public PV3USBCommand Command;
            [MarshalAs(UnmanagedType.U1)]
            public PV3CommandResult Result;
            [MarshalAs(UnmanagedType.U1)]
            public byte SequenceNumber;
            [MarshalAs(UnmanagedType.U1)]
            public ECU_OPERATION operation;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 currentProgress;
            [MarshalAs(UnmanagedType.U4)]
            public UInt32 totalProgress;
        }
        enum ECU_OPERATION : byte
        {
            /// <summary>
            /// The current operation is unknown
            /// </summary>
            UNKNOWN = 0,

            /// <summary>
            /// The ECU is preparing to begin the write cycle.
            /// </summary>
            PREPARING = 1,

            /// <summary>
            /// The ECU is currently erasing the flash memory
            /// </summary>
            ERASING = 2,

            /// <summary>
            /// The ECU is currently writing new data to the flash memory
            /// </summary>
            WRITING = 3,

            /// <summary>
            /// The ECU is currently verifying the data written to the flash memory
            /// </summary>
            VERIFYING = 4,

            /// <summary>
            /// The ECU is currently reading the existing flash memory data
            /// </summary>
            READING = 5
        }
        #endregion ECU_Operations
        #region Channels

        /// <summary>
        /// Adds channels from query chan list and posts them to the library
        /// </summary>
        /// <param name="response">The response from the query-chan_list</param>
        private void AddChannels(byte[] response)
        {
            // Remove any existing channels before adding these.
            RemoveChannels();

            var chans = new List<Channel>();
            var unsupportedChans = new List<Channel>();

            // An empty response leaves addedIDs empty, so no samples are posted until the next
            // successful read.
            if (response.Length > 0)
            {
                lock (addedIDs)
                {
                    foreach (PVChannelInfo info in PVChannelInfoWrapper.DeserializeChannelInfo(response).ProtoStructure.Channels)
                    {
                        // The fixed 0 and 255 arguments are identical for every channel, so the
                        // device channel number and unit type are the only parts that vary.
                        ChannelID id = new ChannelID(SourceTypeID.PV, 0, info.channelID, UnitsManager.GetChannelTypeID((UnitType)info.genericUnitType), 255);
                        UnitID unit = null;
                        // A value of 255 in either unit byte means no unit is set, so the channel
                        // is created with a null UnitID.
                        if (info.genericUnitType != 255 && info.specificUnitType != 255)
                        {
                            unit = new UnitID((byte)info.genericUnitType, (byte)info.specificUnitType);
                        }
                        Channel channel = null;
                        ChannelInfo ci;
                        if (ChannelManager.TryGetChannelInfo(id, out ci))
                        {
                            ci.Name = info.channelName;
                            ci.FromFile = false;
                            // A unit already known to the library is kept; the device unit only
                            // fills in a missing one.
                            if (ci.UnitId == null && unit != null)
                            {
                                ci.UnitId = unit;
                            }
                            channel = new Channel(id, ci); 
                        }
                        else
                        {
                            ci = new ChannelInfo("Power Vision", "PV", info.channelName, "ECU", (int)info.Precision, false, unit, (ChannelVisibility)info.permissionLevel);
                            ci.AlwaysLogged = true;
                            channel = new Channel(id, ci);
                        }
                        // Both checks run on each channel, so a channel can land in both lists;
                        // the library is only updated after the lock is released.
                        if (!ChannelManager.IsSupported(id))
                        {
                            unsupportedChans.Add(channel);
                        }
                        if (!ChannelManager.IsAvailable(id))
                        {
                            chans.Add(channel);
                        }
                        addedIDs.Add(id);
                    }

                    // Add the wideband and sensor ready channel IDs
                    addedIDs.Add(PV3ChannelProvider.WidebandAFROneID);
                    addedIDs.Add(PV3ChannelProvider.WidebandAFRTwoID);
                    addedIDs.Add(PV3ChannelProvider.SensorOneReadyID);
                    addedIDs.Add(PV3ChannelProvider.SensorTwoReadyID);

                    // Other direct added IDs
                    addedIDs.Add(PV3ChannelProvider.BeltTemperatureID);
                }

                ChannelManager.AddSupported(unsupportedChans.ToArray());
                ChannelManager.AddAvailableChannels(chans);
            }
        }
        /// <summary>
        /// Method to remove all cached ChannelIDs provided by this driver.
        /// </summary>
        internal void RemoveChannels()
        {
            ChannelID[] toRemove = null;
            lock (addedIDs)
            {
                // The set is copied and cleared under the lock, and the library call happens
                // outside it, so streaming is never blocked by the removal.
                toRemove = addedIDs.ToArray();
                addedIDs.Clear();
            }

            if (toRemove.Length > 0)
            {
                Logger.Log("Removing PV3 Channels.");
                ChannelManager.RemoveAvailable(toRemove);
            }
        }

        /// <summary>
        /// Method to handle received channel data from PV3 device and post to library
        /// </summary>
        /// <param name="data">A list of bytes containing channel data.</param>
        /// <param name="timestamp">Timestamp of the log data</param>
        private void PostChannels(byte[] data, DateTime timestamp)
        {
            // unpack our datBlock to a real message structure
            PV3ChannelStream blockReceived = PV3ChannelStream.Parser.ParseFrom(data, 0, data.Length);

            lock (addedIDs)
            {
                // Iterate through our messages, creating a channel sample and 
                // posting the sample to the channel manager
                foreach (var sample in blockReceived.Samples)
                {
                    //Find proper channelID
                    var idmatch = from id in addedIDs
                                  where id.SourceChannel == sample.ChannelID
                                  select id;
                    ChannelID cid = idmatch.FirstOrDefault();
                    if (cid != null)
                    {
                        // A channel removed from the library while its ID stays tracked is made
                        // available again when its next sample arrives.
                        if (!ChannelExtensions.IsAvailable(cid))
                        {
                            Logger.Log(String.Format("PV3 adding available channel {0}", cid));
                            ChannelManager.AddAvailable(new ChannelID[] { cid });
                        }

                        ChannelManager.AddChannelSample(cid,
                            new Sample(sample.ChannelValue,
                            timestamp));
                    }
                    else
                    {
                        Logger.Log(String.Format("Error: PV3 channel {0} does not match channel info, no info available, not posting channel.", sample.ChannelID));
                    }
                }
            }
        }
        #endregion Channels

        #region ScreenCapture

        internal async Task<Bitmap> RequestScreenCapture()
        {
            return await _usbLightDriver.TakeScreenCapture();
        }
        #endregion ScreenCapture

        #region Flash

        internal void JumpToBoot()
        {
            _usbLightDriver.JumpToBoot();
        }

        internal Task<Version> GetFirmwareVersion()
        {
            return _usbLightDriver.GetFirmwareVersion();
        }

        internal Task RequestFlash()
        {
            return _usbLightDriver.RequestFlash();
        }

        internal Task FlashFile(byte[] fileBytes, DORLATIX.Design.Delegates.ProgressDelegate progressDelegate)
        {
            // Adapts the device progress callback to the library delegate by folding the operation
            // and text into one string, as in "op: text".
            PV3ProgressDelegate wrapper = (percent, op, text) =>
            {
                progressDelegate?.Invoke(percent, $"{op}: {text}");
            };
            return _usbLightDriver.FlashFile(fileBytes, wrapper);
        }

        internal Task PairToConnectedVehicle()
        {
            return _usbLightDriver.PairToConnectedVehicle();
        }
        #endregion Flash

        #region Structures

        /// <summary>
        /// Handles marshalling of classes to bytestreams to send over the usb buffers
        /// </summary>
        /// <typeparam name="T">The type to marshal into the bytestream</typeparam>
        /// <param name="data">The data of bytes to marshal</param>
        /// <returns>The marshaled structure</returns>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        public static T bytesToStruct<T>(byte[] data) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            T temp;
            // Buffers longer than the struct are accepted and only the leading bytes are read; a
            // shorter buffer throws instead of reading past the end.
            if (size <= data.Length)
            {
                // The array is pinned so its address stays fixed while the marshaller copies from
                // it; the finally block always releases the pin.
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    temp = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
                }
                finally
                {
                    handle.Free();
                }
            }
            else
            {
                throw new ArgumentException("Supplied data buffer is too small to marshal '{0}'. Needed {1} bytes, but buffer is {2} bytes long.".format(typeof(T).Name, size, data.Length));
            }
            return temp;
        }
        #endregion Structures

        public Task SetChannels(string tunecompat, byte[] channeldata)
        {
            return _usbLightDriver.SetChannels(tunecompat, channeldata);
        }

        #endregion
    }
}
