/*
 * Polls live channel values from a device on a background thread and posts them as channel values.
 * Each pass collects the activated channel ids, rewrites bit-level flag ids into the packed flag
 * words that carry them, and drops firmware-gated ids. It then requests values through the
 * device's USB or CAN driver, in batches capped at 128 response bytes. Returned flag words are
 * split into one 0/1 channel per bit and timer ticks become milliseconds. Other values are posted
 * as they are, unless a solution write is in progress, and the latest TPS, RPM and pressure are
 * cached under a lock; disposing interrupts the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DORLATIX.Channels;
using DORLATIX.Diagnostics;
using System.Linq;
using DORLATIX.Devices.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Drivers;

namespace DORLATIX.Devices.PC5.Channels
{
    public class BaseMainChannelValueProvider : DeviceChannelValueProvider
    {
        #region Private fields

        /// <summary>
        /// DisposeManaged sets this to null after interrupting the thread, so a second dispose does
        /// not interrupt again.
        /// </summary>
        Thread channelThread;
        /// <summary>
        /// Fixed at construction. When false, SetupStreaming returns after its argument checks
        /// without touching the driver.
        /// </summary>
        public bool StreamingEnabled { get; private set; }
        /// <summary>
        /// Holds the last stream configuration written for each stream. It is read and replaced
        /// only while the dictionary itself is locked.
        /// </summary>
        private readonly Dictionary<StreamID, PCVStreamConfig> StreamConfigs = new Dictionary<StreamID, PCVStreamConfig>();
        /// <summary>
        /// SetupStreaming compares this against UtcNow. A gap above 50 ms forces the stream to be
        /// rewritten even when the channel list matches the cached one.
        /// </summary>
        private DateTime lastStreamDataTime = DateTime.MinValue;
        
        #endregion

        #region Public Methods

        /// <summary>
        /// The channel ID given to the base is built from the device's type and index with
        /// UInt32.MaxValue as the channel number. The thread starts before CachedMapUpdated is
        /// subscribed, so the first poll can run first, and as a background thread it does not keep
        /// the process alive.
        /// </summary>
        public BaseMainChannelValueProvider(BaseDevice device, bool streamingEnabled = false)
            : base(new DORLATIX.Channels.ChannelID((SourceTypeID)device.ID.Type, device.ID.Index, UInt32.MaxValue), device)
        {
            this.StreamingEnabled = streamingEnabled;
            channelThread = new Thread(channelThreadProc);
            channelThread.IsBackground = true;
            channelThread.Name = "PCV Channel Provider Thread";
            channelThread.Start();
            device.CachedMapUpdated += Device_CachedMapUpdated;
        }
        
        #endregion

        #region Private Methods

        private void Device_CachedMapUpdated(object sender, EventArgs e) {
        }

         /// <summary>
         /// Reconfigures one device-side stream to carry the given channels in order. The arguments
         /// are checked before StreamingEnabled and the driver, so a null or over-long list throws
         /// even when streaming is off.
         /// </summary>
         private void SetupStreaming(StreamID streamID, IList<DeviceChannelID> ids)
        {
            if (ids == null)
                throw new ArgumentNullException("ids");

            if (ids.Count > 32)
                throw new ArgumentOutOfRangeException("ids", "Length must be less than or equal to 64.");

            if (!this.StreamingEnabled)
                return;

            var driver = device.GetDriver() as BaseDriver;

            if (driver == null)
                return;


            // Only the USB and CAN main drivers get the stream calls; with any other driver the
            // stream is left as it is.
            if (!(driver is BaseMainUsbDriver || driver is BaseCanDriver))
                return;

            PCVStreamConfig streamConfig = null;
            // Starts true, so a stream with no cached config is always written.
            bool requestParametersChanged = true;

            lock (this.StreamConfigs)
            {
                if (this.StreamConfigs.TryGetValue(streamID, out streamConfig))
                {
                    // SequenceEqual is positional, so the same channels in a different order count
                    // as a change. The None padding slots are filtered out before the comparison.
                    if (streamConfig.Channels.Where(c => c != DeviceChannelID.None).SequenceEqual(ids))
                        requestParametersChanged = false;
                }
                else
                {
                    streamConfig = new PCVStreamConfig();
                }

                if ((DateTime.UtcNow - lastStreamDataTime).TotalMilliseconds > 50)
                    requestParametersChanged = true;
            }

            // The driver calls run outside the lock. Each step runs only if the one before
            // reported success: suspend, fill slots, write, cache, resume.
            if (requestParametersChanged)
            {
                Logger.Log(string.Format("Suspending streaming for {0}", streamID), "");
                if (driver.SuspendStreaming(streamID))
                {
                    Logger.Log(string.Format("Stream suspended: {0}", streamID), "");
                    // Copies the ids into the fixed slot array and pads the rest with None. For
                    // example, with three ids, slots 0 to 2 hold them and every later slot holds
                    // None; ids beyond the slot count are not copied.
                    int i = 0;
                    for (int j = 0; j < streamConfig.Channels.Length; j++) {
                        if (i < ids.Count) {
                            streamConfig.Channels[j] = ids[i++];
                        } else {
                            streamConfig.Channels[j] = DeviceChannelID.None;
                        }
                    }

                    Logger.Log(string.Format("Writing stream config: {0}, channel count: {1}", streamID, ids.Count), "");
                    if (driver.WriteStreamConfig(streamConfig, streamID))
                    {
                        Logger.Log(string.Format("Stream config written: {0}", streamID), "");
                        // A newly built config enters the dictionary only here, after the device
                        // has accepted the write.
                        lock (this.StreamConfigs)
                        {
                            if (this.StreamConfigs.ContainsKey(streamID))
                                this.StreamConfigs[streamID] = streamConfig;
                            else
                                this.StreamConfigs.Add(streamID, streamConfig);
                        }

                        // A failed resume is only logged and the config stays cached. The next
                        // call with the same ids can then skip the rewrite unless the 50 ms rule
                        // forces it.
                        if (driver.ResumeStreaming(streamID))
                        {
                            Logger.Log(string.Format("Resumed streaming for: {0}", streamID), "");
                        }
                        else
                        {
                            Logger.Log(string.Format("Failed to resume stream for: {0}", streamID), "");
                        }
                    }
                    else {
                        Logger.Log(string.Format("Failed to write stream config: {0}", streamID), "");
                    }
                }
                else {
                    Logger.Log(string.Format("Failed to suspend stream: {0}", streamID), "");
                }
            }
        }

        /// <summary>
        /// Builds a fresh set on each call, so the polling thread can add and remove ids freely.
        /// Duplicates collapse, and ids that GetDeviceChannelId maps to None are dropped.
        /// </summary>
        private HashSet<DeviceChannelID> GetRequestedIDs()
        {
            var hashSet = new HashSet<DeviceChannelID>();

            var values = GetActivatedValues();
            if (values != null && values.Length > 0)
            {
                foreach (var value in values)
                {
                    var deviceChannelID = GetDeviceChannelId(value);
                    if (deviceChannelID != DeviceChannelID.None)
                    {
                        hashSet.Add(deviceChannelID);
                    }
                }
            }

            return hashSet;
        }

        /// <summary>
        /// Maps each single-bit flag channel to the packed flag word that carries it, for example
        /// TmrFlags0RevLimit to Flags0. Any id without a case comes back unchanged. ProcessChannels
        /// later splits these words back into the bit channels.
        /// </summary>
        private static DeviceChannelID ConvertIdToDeviceFriendly(DeviceChannelID id)
        {
            switch (id)
            {
                case DeviceChannelID.TmrFlags0Enabled:
                case DeviceChannelID.TmrFlags0TimedOut:
                case DeviceChannelID.TmrFlags0ModeZero:
                case DeviceChannelID.TmrFlags0Limited:
                case DeviceChannelID.TmrFlags0RevExtend:
                case DeviceChannelID.TmrFlags0RevLimit:
                case DeviceChannelID.TmrFlags0QuickShift:
                case DeviceChannelID.TmrFlags0SpeedLimit:
                    id = DeviceChannelID.Flags0;
                    break;

                case DeviceChannelID.TmrFlags1Enabled:
                case DeviceChannelID.TmrFlags1TimedOut:
                case DeviceChannelID.TmrFlags1ModeZero:
                case DeviceChannelID.TmrFlags1Limited:
                case DeviceChannelID.TmrFlags1RevExtend:
                case DeviceChannelID.TmrFlags1RevLimit:
                case DeviceChannelID.TmrFlags1QuickShift:
                case DeviceChannelID.TmrFlags1SpeedLimit:
                    id = DeviceChannelID.Flags1;
                    break;

                case DeviceChannelID.TmrFlags2Enabled:
                case DeviceChannelID.TmrFlags2TimedOut:
                case DeviceChannelID.TmrFlags2ModeZero:
                case DeviceChannelID.TmrFlags2Limited:
                case DeviceChannelID.TmrFlags2RevExtend:
                case DeviceChannelID.TmrFlags2RevLimit:
                case DeviceChannelID.TmrFlags2QuickShift:
                case DeviceChannelID.TmrFlags2SpeedLimit:
                    id = DeviceChannelID.Flags2;
                    break;

                case DeviceChannelID.TmrFlags3Enabled:
                case DeviceChannelID.TmrFlags3TimedOut:
                case DeviceChannelID.TmrFlags3ModeZero:
                case DeviceChannelID.TmrFlags3Limited:
                case DeviceChannelID.TmrFlags3RevExtend:
                case DeviceChannelID.TmrFlags3RevLimit:
                case DeviceChannelID.TmrFlags3QuickShift:
                case DeviceChannelID.TmrFlags3SpeedLimit:
                    id = DeviceChannelID.Flags3;
                    break;

                case DeviceChannelID.VrFlagsSynced:
                case DeviceChannelID.VrFlagsTimedOut:
                case DeviceChannelID.VrFlagsRevExtend:
                    id = DeviceChannelID.VrFlags;
                    break;

                case DeviceChannelID.AutoTuneFlagsHwSwitchState:
                case DeviceChannelID.AutoTuneFlagsWaitSwitch:
                case DeviceChannelID.AutoTuneFlagsWaitRunTime:
                case DeviceChannelID.AutoTuneFlagsWaitTemp:
                case DeviceChannelID.AutoTuneFlagsTpsFilter:
                case DeviceChannelID.AutoTuneFlagsClosedLoop0:
                case DeviceChannelID.AutoTuneFlagsClosedLoop1:
                case DeviceChannelID.AutoTuneFlagsExModeActive:
                    id = DeviceChannelID.AutoTuneFlags;
                    break;

                case DeviceChannelID.SysFlagsPower01:
                case DeviceChannelID.SysFlagsPower23:
                case DeviceChannelID.SysFlagsEngineRunning:
                case DeviceChannelID.SysFlagsEditMode:
                case DeviceChannelID.SysFlagsTablesActive:
                case DeviceChannelID.SysFlagsRevLimit:
                case DeviceChannelID.SysFlagsRevExtend:
                case DeviceChannelID.SysFlagsAutoTune:
                case DeviceChannelID.SysFlagsLaunchControl:
                case DeviceChannelID.SysFlagsSpeedLimit:
                    id = DeviceChannelID.SystemFlags;
                    break;

                case DeviceChannelID.Wb2Flags0SensorReady:
                case DeviceChannelID.Wb2Flags0ButtonDown:
                case DeviceChannelID.Wb2Flags0GoNoGo:
                case DeviceChannelID.Wb2Flags0O2OutConnect:
                case DeviceChannelID.Wb2Flags0O2OutHigh:
                case DeviceChannelID.Wb2Flags0GoNoGoInProgress:
                    id = DeviceChannelID.WB2Flags0;
                    break;

                case DeviceChannelID.Wb2Flags1SensorReady:
                case DeviceChannelID.Wb2Flags1ButtonDown:
                case DeviceChannelID.Wb2Flags1GoNoGo:
                case DeviceChannelID.Wb2Flags1O2OutConnect:
                case DeviceChannelID.Wb2Flags1O2OutHigh:
                case DeviceChannelID.Wb2Flags1GoNoGoInProgress:
                    id = DeviceChannelID.WB2Flags1;
                    break;

                case DeviceChannelID.O2Flags0SensorRdy:
                case DeviceChannelID.O2Flags0RlFlag:
                case DeviceChannelID.O2Flags0Output:
                    id = DeviceChannelID.O2Flags0;
                    break;

                case DeviceChannelID.O2Flags1SensorRdy:
                case DeviceChannelID.O2Flags1RlFlag:
                case DeviceChannelID.O2Flags1Output:
                    id = DeviceChannelID.O2Flags1;
                    break;
            }

            return id;
        }

        /// <summary>
        /// Splits the ids into consecutive batches whose response sizes add up to at most 128
        /// bytes, and fetches and posts each batch before building the next. Example: with 4-byte
        /// responses, 32 ids reach exactly 128; the 33rd would make 132, so the first 32 are sent
        /// and the 33rd starts a new batch. Batches follow the set's enumeration order.
        /// </summary>
        private void ProcessRequests(BaseDriver driver, HashSet<DeviceChannelID> ids)
        {
            int responseBytes = 0;
            const int MAX_RESPONSE_BYTES = 128;
            var subIds = new List<DeviceChannelID>(ids.Count);

            foreach (var id in ids)
            {
                int size = DeviceChannelStatus.GetResponseSize(id);
                // the id does not return a response make sure we don't count it!
                if (size == -1) continue;

                if (responseBytes + size > MAX_RESPONSE_BYTES)
                {
                    DeviceChannelStatus[] statuses = RetrieveChannels(driver, subIds.ToArray());
                    if (statuses != null)
                    {
                        // Renew runs only after a batch returned statuses. A null result, as from
                        // an unsupported driver, skips both Renew and posting.
                        driver.Renew();
                        ProcessChannels(statuses);
                    }

                    // The batch is reset whether or not it succeeded, so a failed batch is not
                    // retried in this pass.
                    subIds.Clear();
                    responseBytes = 0;
                }

                responseBytes += size;
                subIds.Add(id);
               
            }

            // Sends the remainder that never reached the limit. It is skipped when the set was
            // empty or every id had size -1.
            if (subIds.Count > 0)
            {
                DeviceChannelStatus[] statuses = RetrieveChannels(driver, subIds.ToArray());
                if (statuses != null)
                {
                    driver.Renew();
                    ProcessChannels(statuses);
                }
            }
        }

        /// <summary>
        /// Dispatches to GetChannelStatus on the concrete driver type and returns null for any
        /// other driver. Being static, it needs no provider instance.
        /// </summary>
        public static DeviceChannelStatus[] RetrieveChannels(BaseDriver driver, DeviceChannelID[] ids)
        {
            if (driver is BaseMainUsbDriver)
                return ((BaseMainUsbDriver)driver).GetChannelStatus(ids);
            else if (driver is BaseCanDriver)
            {
                return ((BaseCanDriver)driver).GetChannelStatus(ids);
            }

            else
                return null;
        }

        /// <summary>
        /// Posts one batch of returned statuses. The solution-writing flag is read once before the
        /// loop, so a change in the middle of a batch takes effect from the next batch.
        /// </summary>
        private void ProcessChannels(DeviceChannelStatus[] statuses)
        {
            bool writingSolution = false;
            var dev = device as BaseDevice;
            if (dev != null)
            {
                // When we are writing a solution we use hundredths so we want to be sure not to post hundredths
                // as the value for things like TPS. This was showing up in Pro/Max when the map was loaded causing
                // the TPS 3D cursor in design to go to the bottom of the map and appear to not update.
                Thread.MemoryBarrier();
                // The barrier before this read keeps it from using a stale copy of a flag that
                // another thread writes.
                writingSolution = dev.IsWritingSolution;
            }

            foreach (DeviceChannelStatus ch in statuses)
            {
                if ((uint)ch.Id != 0 && (uint)ch.Id != 0xFF)
                {
                    var timestamp = ch.Timestamp;
                    // This switch expands packed flag words into one 0 or 1 channel per bit, in
                    // the bit order the cases list. The word itself then also reaches the default
                    // branch of the second switch and is posted raw unless a solution is being
                    // written.
                    switch (ch.Id)
                    {
                        case DeviceChannelID.Flags0:
                            {
                                // The value is truncated to an integer before masking. Example:
                                // 0x21 posts TmrFlags0Enabled = 1 and TmrFlags0RevLimit = 1, and
                                // the other six bits 0.
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.TmrFlags0Enabled, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0TimedOut, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0ModeZero, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0Limited, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0RevExtend, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0RevLimit, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0QuickShift, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags0SpeedLimit, (value & 0x80) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.Flags1:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.TmrFlags1Enabled, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1TimedOut, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1ModeZero, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1Limited, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1RevExtend, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1RevLimit, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1QuickShift, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags1SpeedLimit, (value & 0x80) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.Flags2:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.TmrFlags2Enabled, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2TimedOut, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2ModeZero, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2Limited, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2RevExtend, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2RevLimit, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2QuickShift, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags2SpeedLimit, (value & 0x80) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.Flags3:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.TmrFlags3Enabled, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3TimedOut, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3ModeZero, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3Limited, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3RevExtend, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3RevLimit, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3QuickShift, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.TmrFlags3SpeedLimit, (value & 0x80) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.VrFlags:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.VrFlagsSynced, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.VrFlagsTimedOut, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.VrFlagsRevExtend, (value & 0x04) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.AutoTuneFlags:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.AutoTuneFlagsHwSwitchState, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsWaitSwitch, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsWaitRunTime, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsWaitTemp, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsTpsFilter, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsClosedLoop0, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsClosedLoop1, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.AutoTuneFlagsExModeActive, (value & 0x80) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.SystemFlags:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.SysFlagsPower01, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsPower23, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsEngineRunning, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsEditMode, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsTablesActive, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsRevLimit, (value & 0x20) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsRevExtend, (value & 0x40) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsAutoTune, (value & 0x80) != 0 ? 1 : 0, timestamp);
 // SystemFlags carries ten bits, so its masks go up to 0x200, while the other words stop at 0x80
 // or lower.
 PostValue((uint)DeviceChannelID.SysFlagsLaunchControl, (value & 0x100) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.SysFlagsSpeedLimit, (value & 0x200) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.WB2Flags0:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.Wb2Flags0SensorReady, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags0ButtonDown, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags0GoNoGo, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags0O2OutConnect, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags0O2OutHigh, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags0GoNoGoInProgress, (value & 0x20) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.WB2Flags1:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.Wb2Flags1SensorReady, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags1ButtonDown, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags1GoNoGo, (value & 0x04) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags1O2OutConnect, (value & 0x08) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags1O2OutHigh, (value & 0x10) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.Wb2Flags1GoNoGoInProgress, (value & 0x20) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.O2Flags0:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.O2Flags0SensorRdy, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.O2Flags0RlFlag, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.O2Flags0Output, (value & 0x04) != 0 ? 1 : 0, timestamp);
                            }break;

                        case DeviceChannelID.O2Flags1:
                            {
                                int value = (int)ch.Value;
                                PostValue((uint)DeviceChannelID.O2Flags1SensorRdy, (value & 0x01) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.O2Flags1RlFlag, (value & 0x02) != 0 ? 1 : 0, timestamp);
 PostValue((uint)DeviceChannelID.O2Flags1Output, (value & 0x04) != 0 ? 1 : 0, timestamp);
                            }break;

                        
                    }

                    // Timer channels are converted and posted even while a solution is being
                    // written; only the default branch checks writingSolution.
                    switch (ch.Id)
                    {

                        case DeviceChannelID.PulseWidthIn0:
                        case DeviceChannelID.PeriodIn0:
                        case DeviceChannelID.PulseWidthOut0:
                        case DeviceChannelID.PeriodOut0:
                        case DeviceChannelID.PulseWidthIn1:
                        case DeviceChannelID.PeriodIn1:
                        case DeviceChannelID.PulseWidthOut1:
                        case DeviceChannelID.PeriodOut1:
                        case DeviceChannelID.PulseWidthIn2:
                        case DeviceChannelID.PeriodIn2:
                        case DeviceChannelID.PulseWidthOut2:
                        case DeviceChannelID.PeriodOut2:
                        case DeviceChannelID.PulseWidthIn3:
                        case DeviceChannelID.PeriodIn3:
                        case DeviceChannelID.PulseWidthOut3:
                        case DeviceChannelID.PeriodOut3:
                        case DeviceChannelID.VrInTicks:
                        case DeviceChannelID.VrInRevPeriod:
                        case DeviceChannelID.VrOutTicks:
                        case DeviceChannelID.VrOutRevPeriod:
                            {
                                // Example: a raw value of 144,000 ticks becomes 2.0 ms.
                                var data = ConvertTicsToMilliseconds(ch.Value);
                        
                                PostValue((uint)ch.Id, data, timestamp);
                                if (onReceived != null)
                                {
                                    onReceived((SourceTypeID)device.ID.Type, ch.Id, data, timestamp);
                                }
                            }

                            break;

                        default:
                            // While a solution is being written, default channels post nothing and
                            // raise no event, and the cached TPS, RPM and pressure keep their
                            // earlier values.
                            if (!writingSolution)
                            {
                                PostValue((uint)ch.Id, ch.Value, timestamp);
                                if (onReceived != null)
                                {
                                    onReceived((SourceTypeID)device.ID.Type, ch.Id, ch.Value, timestamp);
                                }

                                // TPS and pressure are cached without a unit and RPM with the rpm
                                // unit. Each assignment is made under LatestValuesSync, so readers
                                // on other threads see a whole quantity.
                                if (ch.Id == DeviceChannelID.TPS)
                                {
                                    lock (LatestValuesSync)
                                        _LatestTps = new DimensionedQuantity(ch.Value, (DORLATIX.Channels.Units.Unit)null);
                                }
                                else if (ch.Id == DeviceChannelID.EngineRPM)
                                {
                                    lock (LatestValuesSync)
                                        _LatestRpm = new DimensionedQuantity(ch.Value, DORLATIX.Channels.Units.Unit.RPM.rpm);
                                }
                                else if (ch.Id == DeviceChannelID.Pressure)
                                {
                                    lock (LatestValuesSync)
                                        _LatestPressure = new DimensionedQuantity(ch.Value, (DORLATIX.Channels.Units.Unit)null);
                                }
                            }
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Raised on the polling thread for each posted timer or default value, with the device's
        /// source type, the channel id, the value and the timestamp.
        /// </summary>
        internal event onPC5ChannelReceived onReceived;

        DateTime syncTime = DateTime.MinValue;

        /// <summary>
        /// Guards the three latest-value fields that ProcessChannels writes.
        /// </summary>
        private readonly object LatestValuesSync = new object();
        DimensionedQuantity _LatestTps, _LatestRpm, _LatestPressure;

        /// <summary>
        /// Polling loop of the dedicated thread. Each pass collects the requested ids, resolves the
        /// driver, detects the firmware once, rewrites and filters the ids, fetches them in batches
        /// and then pauses 10 ms.
        /// </summary>
        private void channelThreadProc(object state)
        {
            try
            {
                // Stays null until a data file with a FramAddressTable has been read. While it is
                // null, the firmware-gated ids are removed as though the firmware lacked them, and
                // detection is tried again on each pass.
                bool? isV10firmware = null;

                while (true)
                {
                    try
                    {
                        var ids = GetRequestedIDs();

                        var dev = device as BaseDevice;
                        if (dev == null)
                            continue;

                        var driver = dev.GetDriver() as BaseDriver;
                        if (driver == null)
                        {
                            // With no driver yet, the loop waits 250 ms before retrying instead of
                            // spinning.
                            Thread.Sleep(250);
                            continue;
                        }

                        if (!(driver is BaseMainUsbDriver || driver is BaseCanDriver))
                        {
                            Thread.Sleep(250);
                            continue;
                        }

                        // Detection runs only while the result is unknown. A nonzero
                        // O2ConfigurationAddress marks the firmware as supporting the gated ids,
                        // and zero marks it as not; once set, the value is kept for the life of
                        // the thread.
                        if (isV10firmware == null)
                        {
                            var data = dev.ReadDataFile(false);
                            if (data != null)
                            {
                                var table = data.GetConfigurationByType<FramAddressTable>();
                                if (table != null)
                                    isV10firmware = (table.O2ConfigurationAddress != 0);
                            }
                        }

                        // If the device is 5.00 they don't support any of the system
                        // flag stuff, remove all activated items for 5.00.
                        List<DeviceChannelID> removeList = null;
                        List<DeviceChannelID> addList = null;
                        // Additions and removals are collected here and applied after the loop,
                        // because changing a HashSet while enumerating it throws.
                        foreach (var id in ids)
                        {
                            // Some ids are too large to be read back on their own
                            // in this case we want to read back their counterpart
                            // which contains the value in the low byte.
                            var newID = ConvertIdToDeviceFriendly(id);
                            if (newID != id)
                            {
                                if (removeList == null)
                                    removeList = new List<DeviceChannelID>();
                                
                                if (addList == null)
                                    addList = new List<DeviceChannelID>();
                                removeList.Add(id);
                                addList.Add(newID);
                            }

                            // Ids in the numeric ranges 230 to 237 and 239 to 240, and in the
                            // O2Flags bit range, are kept only when isV10firmware is true.
                            if (((uint)id >= 230 && (uint)id <= 237) ||
                                ((uint)id >= 239 && (uint)id <= 240) ||
                                (id >= DeviceChannelID.O2Flags0SensorRdy && id <= DeviceChannelID.O2Flags1Output))
                            {
                                if (!isV10firmware.HasValue || !isV10firmware.Value)
                                {
                                    if (removeList == null)
                                        removeList = new List<DeviceChannelID>();
                                    removeList.Add(id);
                                }
                            }
                        }

                        // Additions run before removals, so an id that appears in both lists ends
                        // up absent from the set.
                        if (addList != null)
                        {
                            foreach (var id in addList)
                                ids.Add(id);
                        }

                        if (removeList != null)
                        {
                            foreach (var id in removeList)
                                ids.Remove(id);
                        }
                        // After rewriting, several bits of one word collapse into a single
                        // request: asking for three TmrFlags0 bits sends one Flags0 id.
                        ProcessRequests(driver, ids);

                        // Both driver kinds pause the same 10 ms between passes.
                        if (driver is BaseCanDriver)
                        {
                            Thread.Sleep(10);
                        }
                        else if (driver is BaseMainUsbDriver)
                        {
                            Thread.Sleep(10);
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        // Rethrown so that an interrupt from DisposeManaged escapes the loop and
                        // reaches the outer catch, which ends the thread. Every other exception is
                        // logged and the loop continues.
                        throw;
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e, "Error in BaseMainChannelValueProvider channel timer callback!");
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            catch (ThreadAbortException)
            {
            }
        }
        
        /// <summary>
        /// Example: 36,000,000 ticks is 0.5 s.
        /// </summary>
        protected float ConvertTicsToSeconds(float value)
        {
            // 72,000,000 tics per second
            return value / 72000000.0F;
        }

        protected float ConvertTicsToMilliseconds(float value)
        {
            // 72,000 tics per millisecond.
            return value / 72000.0F;
        }

        /// <summary>
        /// Channel numbers at or above MaxChannelID map to None, which GetRequestedIDs then
        /// discards. Derived classes may override this mapping.
        /// </summary>
        protected virtual DeviceChannelID GetDeviceChannelId(ChannelID ID)
        {
            if (ID.SourceChannel < (uint)DeviceChannelID.MaxChannelID)
                return (DeviceChannelID)ID.SourceChannel;
            else
                return DeviceChannelID.None;
        }
  
        #endregion

        #region Public/Internal Methods

        /// <summary>
        /// Adds or removes every channel value of the device's source type. Each one is first
        /// stamped with this device's index, so the entries refer to this device.
        /// </summary>
        public void RefreshAvailableChannels(bool connected)
        {
            var available = AutoChannelProvider<DeviceChannelID>.GetChannelValueIDs((SourceTypeID)device.ID.Type);
            foreach (var id in available)
                id.SourceIndex = device.ID.Index;

            if (connected)
                AddAvailable(available);
            else
                RemoveAvailable(available);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Interrupt takes effect the next time the thread blocks, typically in one of its Sleep
        /// calls, and the thread then leaves through its outer catch.
        /// </summary>
        protected override void DisposeManaged()
        {
            if (channelThread != null) {
                    channelThread.Interrupt();
                    channelThread = null;
            }
        }

        #endregion
    }
}
