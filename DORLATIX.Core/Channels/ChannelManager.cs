using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DORLATIX.Channels
{
    /// <summary>
    /// The registry of live channels: which channels are available (with their info), the latest
    /// sample of each, the samples logged while logging is on, channel activation by lease, and
    /// notification of every added sample. Handlers run on the thread that adds the sample,
    /// outside the registry's lock.
    /// </summary>
    public static partial class ChannelManager
    {
        private static readonly object sync = new object();

        /// <summary>The registry's lock, which also guards each channel's recent samples.</summary>
        internal static object Sync => sync;
        private static readonly Dictionary<ChannelID, Channel> available = new Dictionary<ChannelID, Channel>();
        private static readonly Dictionary<ChannelID, Channel> supported = new Dictionary<ChannelID, Channel>();
        private static readonly Dictionary<ChannelID, ChannelChangedEvent> changedHandlers = new Dictionary<ChannelID, ChannelChangedEvent>();
        private static readonly Dictionary<Guid, Lease> leases = new Dictionary<Guid, Lease>();
        private static readonly HashSet<string> tuneCompatsSeen = new HashSet<string>();
        private static bool logging;

        private class Lease
        {
            public bool IsGauge;
            public readonly HashSet<ChannelID> Channels = new HashSet<ChannelID>();
        }

        /// <summary>Raised for every sample added to any channel.</summary>
        public static event ChannelChangedEvent ChannelChanged;

        /// <summary>Raised when logging starts or stops.</summary>
        public static event EventHandler SamplingChanged;

        /// <summary>Set while an urgent device error makes the current run unusable.</summary>
        public static bool UrgentError { get; set; }

        /// <summary>Raised with the channels that became available.</summary>
        public static event EventHandler<ChannelsEventArgs> AvailableAdded;

        /// <summary>Raised with the channels that are no longer available.</summary>
        public static event EventHandler<ChannelsEventArgs> AvailableRemoved;

        /// <summary>Raised with the channels added to (true) or removed from (false) the available list.</summary>
        public static event Action<IEnumerable<ChannelID>, bool> ChannelListChanged;

        /// <summary>Raised when AirFuelType is set to another fuel.</summary>
        public static event EventHandler AirFuelTypeChanged;

        private static AirFuelType airFuelType;

        /// <summary>The fuel whose AFR limits the AFR gauges show; null until one is chosen.</summary>
        public static AirFuelType AirFuelType
        {
            get { return airFuelType; }
            set
            {
                if (airFuelType == value)
                    return;
                airFuelType = value;
                AirFuelTypeChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>How old (ms) a sample may be before a gauge blanks instead of showing it; CPU channels have their own limit, and neither goes below the minimum.</summary>
        public static int DefaultGaugeTimeoutMillis { get; set; } = 2000;

        public static int CPUGaugeTimeoutMillis { get; set; } = 1000;

        public static int MinGaugeTimeoutMillis { get; set; } = 500;

        /// <summary>When logging last started.</summary>
        public static DateTime StartTime { get; private set; }

        /// <summary>
        /// While true every added sample is also kept for the log; turning it on stamps StartTime.
        /// </summary>
        public static bool Logging
        {
            get { lock (sync) return logging; }
            set
            {
                lock (sync)
                {
                    if (logging == value)
                        return;
                    logging = value;
                    if (value)
                        StartTime = HighAccuracyTimer.Now;
                }
                SamplingChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// IDs are mutable, so the registry keys on its own copies.
        /// </summary>
        private static ChannelID Copy(ChannelID id)
        {
            return new ChannelID(id);
        }

        #region Available channels

        public static void AddAvailableChannel(ChannelID id, ChannelInfo info)
        {
            AddAvailableChannels(new[] { new Channel(id, info) });
        }

        public static void RemoveAvailable(ChannelID[] ids)
        {
            var removed = new List<ChannelID>();
            lock (sync)
            {
                foreach (ChannelID id in ids)
                {
                    if (available.Remove(id))
                        removed.Add(Copy(id));
                }
            }
            RaiseListChanged(removed, false);
        }

        /// <summary>As RemoveAvailable for one channel; false when it was not available.</summary>
        public static bool TryRemoveAvailable(ChannelID id)
        {
            if (!IsAvailable(id))
                return false;
            RemoveAvailable(new[] { id });
            return true;
        }

        /// <summary>Tells the listeners which channels were added to or removed from the available list (nothing when none).</summary>
        private static void RaiseListChanged(List<ChannelID> ids, bool added)
        {
            if (ids.Count == 0)
                return;
            (added ? AvailableAdded : AvailableRemoved)?.Invoke(null, new ChannelsEventArgs(ids.ToArray()));
            ChannelListChanged?.Invoke(ids, added);
        }

        public static bool IsAvailable(ChannelID id)
        {
            lock (sync)
                return id != null && available.ContainsKey(id);
        }

        public static List<ChannelID> GetAvailibleChannelIDs()
        {
            lock (sync)
                return available.Values.Select(c => c.ID).ToList();
        }

        /// <summary>The IDs of the available channels of one source type with the given channel number.</summary>
        public static List<ChannelID> GetAvailibleChannelIDs(SourceTypeID sourceType, uint sourceChannel)
        {
            lock (sync)
                return available.Values.Select(c => c.ID).Where(id => id.SourceType == sourceType && id.SourceChannel == sourceChannel).ToList();
        }

        /// <summary>The IDs of the available channels read from opened runs (file index other than live).</summary>
        public static List<ChannelID> GetFromFileChannelIDs()
        {
            lock (sync)
                return available.Keys.Where(id => id.FileIndex != ChannelID.LiveFileIndex).ToList();
        }

        /// <summary>The IDs of the available channels with this ID's source type and channel number, at any source index.</summary>
        public static List<ChannelID> GetAvailibleChannelIDs(ChannelID id)
        {
            return GetAvailibleChannelIDs(id.SourceType, id.SourceChannel);
        }

        /// <summary>The IDs of the available channels of one source type.</summary>
        public static List<ChannelID> GetAvailibleChannelIDs(SourceTypeID sourceType)
        {
            lock (sync)
                return available.Values.Select(c => c.ID).Where(id => id.SourceType == sourceType).ToList();
        }

        public static Channel GetAvailableChannel(ChannelID id)
        {
            lock (sync)
                return id != null && available.TryGetValue(id, out Channel channel) ? channel : null;
        }

        /// <summary>Makes these channels available, each with its own info.</summary>
        public static void AddAvailableChannels(IEnumerable<Channel> channels)
        {
            var added = new List<ChannelID>();
            lock (sync)
            {
                foreach (Channel channel in channels)
                {
                    if (!available.ContainsKey(channel.ID))
                    {
                        available[Copy(channel.ID)] = new Channel(Copy(channel.ID), channel.Info);
                        added.Add(Copy(channel.ID));
                    }
                }
            }
            RaiseListChanged(added, true);
        }

        /// <summary>Makes supported channels available again; IDs that are not supported are skipped.</summary>
        public static void AddAvailable(params ChannelID[] ids)
        {
            var added = new List<ChannelID>();
            lock (sync)
            {
                foreach (ChannelID id in ids)
                {
                    if (!available.ContainsKey(id) && supported.TryGetValue(id, out Channel channel))
                    {
                        available[Copy(id)] = new Channel(Copy(id), channel.Info);
                        added.Add(Copy(id));
                    }
                }
            }
            RaiseListChanged(added, true);
        }

        /// <summary>Adds channels that a source can provide (whether available now or not); known ones are kept.</summary>
        public static void AddSupported(Channel[] channels)
        {
            lock (sync)
            {
                foreach (Channel channel in channels)
                {
                    if (!supported.ContainsKey(channel.ID))
                        supported[Copy(channel.ID)] = new Channel(Copy(channel.ID), channel.Info);
                }
            }
        }

        public static bool IsSupported(ChannelID id)
        {
            lock (sync)
                return id != null && supported.ContainsKey(id);
        }

        /// <summary>The info of a supported channel, else of an available one.</summary>
        public static bool TryGetChannelInfo(ChannelID id, out ChannelInfo info)
        {
            info = null;
            lock (sync)
            {
                if (id != null && (supported.TryGetValue(id, out Channel channel) || available.TryGetValue(id, out channel)))
                    info = channel.Info;
            }
            return info != null;
        }

        #endregion

        #region Channel info and settings

        /// <summary>Whether channel menus group channels by their device, and by their category.</summary>
        public static bool showChannelDevices = true;

        public static bool showChannelCategories = true;

        /// <summary>The info of an available channel, else of a supported one; null when neither.</summary>
        public static ChannelInfo GetChannelInfo(ChannelID id)
        {
            TryGetChannelInfoButGetAvailableInfoFirst(id, out ChannelInfo info);
            return info;
        }

        /// <summary>As TryGetChannelInfo, but an available channel's info comes before a supported one's.</summary>
        public static bool TryGetChannelInfoButGetAvailableInfoFirst(ChannelID id, out ChannelInfo info)
        {
            info = GetAvailableChannel(id)?.Info;
            return info != null || TryGetChannelInfo(id, out info);
        }

        /// <summary>The channel's name, or its ID written out when nothing names it.</summary>
        public static string GetChannelName(ChannelID id)
        {
            return GetChannelInfo(id)?.Name ?? id?.ToString();
        }

        /// <summary>The info of the supported channel (the definition) with this ID's source type and channel number.</summary>
        public static ChannelInfo GetSupportedChannelInfo(ChannelID id)
        {
            return GetSupportedChannel(id)?.Info;
        }

        /// <summary>The IDs of all supported channels.</summary>
        public static ChannelID[] GetSupportedChannels()
        {
            lock (sync)
                return supported.Keys.ToArray();
        }

        /// <summary>The supported channel with this ID's source type and channel number, or null.</summary>
        public static Channel GetSupportedChannel(ChannelID id)
        {
            lock (sync)
                return id == null ? null : supported.Values.FirstOrDefault(c => c.ID.SourceType == id.SourceType && c.ID.SourceChannel == id.SourceChannel);
        }

        /// <summary>The most detailed visibility the user sees; channels beyond it are not listed.</summary>
        public static ChannelVisibility ChanVisibility { get; set; } = ChannelVisibility.Visible;

        /// <summary>True between BeginChangingChannelList and EndChangingChannelList.</summary>
        public static bool ChannelListChanging { get; private set; }

        public static void BeginChangingChannelList()
        {
            ChannelListChanging = true;
        }

        public static void EndChangingChannelList()
        {
            ChannelListChanging = false;
        }

        private static List<ChannelInfo> SupportedInfos(ChannelID id)
        {
            lock (sync)
                return id == null ? new List<ChannelInfo>() : supported.Values.Where(c => c.ID.SourceType == id.SourceType && c.ID.SourceChannel == id.SourceChannel).Select(c => c.Info).ToList();
        }

        private static void SetSupported(ChannelID id, Action<ChannelInfo> set)
        {
            foreach (ChannelInfo info in SupportedInfos(id))
                set(info);
        }

        private static void SetAvailable(ChannelID id, Action<ChannelInfo> set)
        {
            ChannelInfo info = GetAvailableChannel(id)?.Info;
            if (info != null)
                set(info);
        }

        public static void SetSupportedChanPrecision(ChannelID id, int precision) => SetSupported(id, i => i.Precision = precision);

        public static void SetSupportedChanMinAllowed(ChannelID id, double value) => SetSupported(id, i => i.MinAllowed = value);

        public static void SetSupportedChanMaxAllowed(ChannelID id, double value) => SetSupported(id, i => i.MaxAllowed = value);

        public static void SetSupportedChanPreferedMin(ChannelID id, double value) => SetSupported(id, i => i.PreferredMin = value);

        public static void SetSupportedChanPreferedMax(ChannelID id, double value) => SetSupported(id, i => i.PreferredMax = value);

        public static void SetChannelPrecision(ChannelID id, int precision) => SetAvailable(id, i => i.Precision = precision);

        public static void SetChannelMinAllowed(ChannelID id, double value) => SetAvailable(id, i => i.MinAllowed = value);

        public static void SetChannelMaxAllowed(ChannelID id, double value) => SetAvailable(id, i => i.MaxAllowed = value);

        public static void SetChannelPreferedMin(ChannelID id, double value) => SetAvailable(id, i => i.PreferredMin = value);

        public static void SetChannelPreferedMax(ChannelID id, double value) => SetAvailable(id, i => i.PreferredMax = value);

        /// <summary>Whether a gauge's lease holds the channel.</summary>
        public static bool IsLeasedByGauge(ChannelID id)
        {
            lock (sync)
                return leases.Values.Any(l => l.IsGauge && l.Channels.Contains(id));
        }

        /// <summary>How many leases hold the channel.</summary>
        public static int GetLeaseCount(ChannelID id)
        {
            lock (sync)
                return leases.Values.Count(l => l.Channels.Contains(id));
        }

        #endregion

        #region Samples

        /// <summary>
        /// Adds a sample to an available channel and notifies the channel's, the ID's and the
        /// global handlers, in that order. A sample for a channel that is not available is dropped.
        /// </summary>
        public static void AddChannelSample(ChannelID id, Sample sample)
        {
            TryAddChannelSample(id, sample);
        }

        /// <summary>As AddChannelSample; false (and nothing added) when the channel is not available.</summary>
        public static bool TryAddChannelSample(ChannelID id, Sample sample)
        {
            Channel channel;
            ChannelChangedEvent idHandlers;
            lock (sync)
            {
                if (id == null || !available.TryGetValue(id, out channel))
                    return false;
                sample.UnitId = channel.Info.UnitId;
                channel.Latest = sample;
                channel.RecentSamples.Enqueue(sample);
                while ((sample.Time - channel.RecentSamples.Peek().Time).TotalSeconds > Channel.RecentSeconds)
                    channel.RecentSamples.Dequeue();
                if (logging)
                    channel.LoggedSamples.Add(sample);
                changedHandlers.TryGetValue(id, out idHandlers);
            }

            channel.RaiseChanged(sample);
            idHandlers?.Invoke(channel.ID, sample);
            ChannelChanged?.Invoke(channel.ID, sample);
            return true;
        }

        /// <summary>The samples logged for a channel since logging started (none if it is not available).</summary>
        public static Sample[] GetAllChannelSamples(ChannelID id)
        {
            lock (sync)
                return available.TryGetValue(id, out Channel channel) ? channel.LoggedSamples.ToArray() : new Sample[0];
        }

        public static Sample GetChannelLatestSample(ChannelID id)
        {
            lock (sync)
                return available.TryGetValue(id, out Channel channel) ? channel.Latest : null;
        }

        /// <summary>
        /// A channel's value at a time: interpolated between the logged samples around it, else
        /// the nearest logged or the latest sample's value; NaN when the channel has no sample.
        /// </summary>
        public static double GetChannelValueAtTime(ChannelID id, DateTime time)
        {
            lock (sync)
            {
                if (!available.TryGetValue(id, out Channel channel))
                    return double.NaN;
                List<Sample> samples = channel.LoggedSamples;
                if (samples.Count == 0)
                    return channel.Latest?.Value ?? double.NaN;
                // Callers ask this once per sample of a run, so the logged samples (in time order)
                // are searched in place: the first one at or after the time.
                int lo = 0, hi = samples.Count;
                while (lo < hi)
                {
                    int mid = (lo + hi) / 2;
                    if (samples[mid].Time < time)
                        lo = mid + 1;
                    else
                        hi = mid;
                }
                if (lo == samples.Count)
                    return samples[lo - 1].Value;
                Sample after = samples[lo];
                if (lo == 0 || after.Time == time)
                    return after.Value;
                Sample before = samples[lo - 1];
                return before.Value + (after.Value - before.Value) * (time - before.Time).TotalMilliseconds / (after.Time - before.Time).TotalMilliseconds;
            }
        }

        /// <summary>
        /// The channel's value (in the selected unit) at a time within its recent samples (see
        /// Channel.GetBufferedValueAtTime); NaN for a channel that is not available.
        /// </summary>
        public static double GetBufferedChannelValueAtTime(ChannelID id, DateTime time)
        {
            return GetAvailableChannel(id)?.GetBufferedValueAtTime(time) ?? double.NaN;
        }

        /// <summary>
        /// As GetChannelLatestSample, but waits at most timeoutMillis for the registry, so a busy
        /// registry gives false instead of blocking the caller.
        /// </summary>
        public static bool TryGetChannelLatestSample(ChannelID id, int timeoutMillis, out Sample sample)
        {
            sample = null;
            if (!Monitor.TryEnter(sync, timeoutMillis))
                return false;
            try
            {
                if (available.TryGetValue(id, out Channel channel))
                    sample = channel.Latest;
            }
            finally
            {
                Monitor.Exit(sync);
            }
            return sample != null;
        }

        public static void RegisterForOnChangedEvent(ChannelID id, ChannelChangedEvent handler)
        {
            lock (sync)
            {
                changedHandlers.TryGetValue(id, out ChannelChangedEvent existing);
                changedHandlers[Copy(id)] = existing + handler;
            }
        }

        public static void UnregisterForOnChangedEvent(ChannelID id, ChannelChangedEvent handler)
        {
            lock (sync)
            {
                if (changedHandlers.TryGetValue(id, out ChannelChangedEvent existing))
                {
                    existing -= handler;
                    if (existing == null)
                        changedHandlers.Remove(id);
                    else
                        changedHandlers[id] = existing;
                }
            }
        }

        #endregion

        #region Leases

        /// <summary>Creates a lease under which channels are activated.</summary>
        public static Guid CreateLease(bool isGauge)
        {
            Guid id = Guid.NewGuid();
            lock (sync)
                leases[id] = new Lease { IsGauge = isGauge };
            return id;
        }

        /// <summary>Asks for a channel to be streamed for as long as the lease holds it.</summary>
        public static void Activate(Guid lease, ChannelID id)
        {
            lock (sync)
            {
                if (!leases.TryGetValue(lease, out Lease l))
                    throw new ArgumentException("Unknown lease.", nameof(lease));
                l.Channels.Add(Copy(id));
            }
        }

        public static void Activate(Guid lease, IEnumerable<ChannelID> ids)
        {
            foreach (ChannelID id in ids)
                Activate(lease, id);
        }

        public static void Deactivate(Guid lease, IEnumerable<ChannelID> ids)
        {
            foreach (ChannelID id in ids)
                Deactivate(lease, id);
        }

        public static void Deactivate(Guid lease, ChannelID id)
        {
            lock (sync)
            {
                if (leases.TryGetValue(lease, out Lease l))
                    l.Channels.Remove(id);
            }
        }

        /// <summary>Whether the lease holds the channel.</summary>
        public static bool IsActivated(Guid lease, ChannelID id)
        {
            lock (sync)
                return leases.TryGetValue(lease, out Lease l) && l.Channels.Contains(id);
        }

        /// <summary>Whether any lease holds the channel.</summary>
        public static bool IsActivated(ChannelID id)
        {
            lock (sync)
                return leases.Values.Any(l => l.Channels.Contains(id));
        }

        /// <summary>Ends a lease: the channels it activated are no longer asked for by it. False if there was no such lease.</summary>
        public static bool ReleaseLease(Guid lease)
        {
            lock (sync)
                return leases.Remove(lease);
        }

        /// <summary>The channels of one source (type and index) that some lease has activated.</summary>
        public static ChannelID[] GetActivatedValues(SourceTypeID sourceType, byte sourceIndex)
        {
            return GetActivatedChannels().Where(id => id.SourceType == sourceType && id.SourceIndex == sourceIndex).ToArray();
        }

        /// <summary>The channels some lease has activated (each once).</summary>
        public static ChannelID[] GetActivatedChannels()
        {
            lock (sync)
                return leases.Values.SelectMany(l => l.Channels).Distinct().Select(Copy).ToArray();
        }

        #endregion

        #region Channel list values

        /// <summary>The IDs of the available channels of one file (ChannelID.LiveFileIndex: the live ones).</summary>
        public static List<ChannelID> GetAvailibleChannelIDs(byte fileIndex)
        {
            lock (sync)
                return available.Values.Select(c => c.ID).Where(id => id.FileIndex == fileIndex).ToList();
        }

        /// <summary>As GetAvailibleChannelIDs(fileIndex), only the channels within ChanVisibility.</summary>
        public static List<ChannelID> GetVisibleAvailibleChannelIDs(byte fileIndex)
        {
            return GetAvailibleChannelIDs(fileIndex).Where(id => id.IsVisible()).ToList();
        }

        /// <summary>The channel's value at a time (see GetChannelValueAtTime); false when the channel has no sample.</summary>
        public static bool TryGetChannelValueAtTime(ChannelID id, DateTime time, out double value)
        {
            bool hasSample;
            lock (sync)
                hasSample = available.TryGetValue(id, out Channel channel) && (channel.Latest != null || channel.LoggedSamples.Count > 0);
            value = hasSample ? GetChannelValueAtTime(id, time) : double.NaN;
            return hasSample;
        }

        /// <summary>Samples per second the channel got in the last windowMillis (at most Channel.RecentSeconds).</summary>
        public static double MeasureChannelFrequency(ChannelID id, int windowMillis)
        {
            DateTime now = HighAccuracyTimer.Now;
            int count;
            lock (sync)
                count = available.TryGetValue(id, out Channel channel) ? channel.RecentSamples.Count(s => s.Time <= now && (now - s.Time).TotalMilliseconds < windowMillis) : 0;
            return count * 1000.0 / windowMillis;
        }

        /// <summary>Samples per second among the channel's logged samples in the windowMillis up to the time.</summary>
        public static double MeasureChannelFrequencyAtTime(ChannelID id, DateTime time, int windowMillis)
        {
            int count = GetAllChannelSamples(id).Count(s => s.Time <= time && (time - s.Time).TotalMilliseconds < windowMillis);
            return count * 1000.0 / windowMillis;
        }

        #endregion

        #region File selection

        private static readonly List<byte> selectedFiles = new List<byte>();

        /// <summary>Raised when the selection of log files changes.</summary>
        public static event Action ChannelSelectionChanged;

        /// <summary>The file indexes (other than live) that available channels carry, in order.</summary>
        public static List<byte> GetUsedFileIndexes()
        {
            lock (sync)
                return available.Keys.Select(id => id.FileIndex).Where(i => i != ChannelID.LiveFileIndex).Distinct().OrderBy(i => i).ToList();
        }

        /// <summary>The selected log files' indexes (none until files are selected).</summary>
        public static List<byte> GetSelectedFileIndices()
        {
            lock (sync)
                return new List<byte>(selectedFiles);
        }

        /// <summary>The first selected file's index; byte.MaxValue (live) when none is selected.</summary>
        public static byte GetFirstSelectedFileIndex()
        {
            lock (sync)
                return selectedFiles.Count > 0 ? selectedFiles[0] : byte.MaxValue;
        }

        #endregion

        #region Grid axis editor

        /// <summary>The channel's decimal places; -1 when nothing describes the channel.</summary>
        public static int GetChannelPrecision(ChannelID id) => GetChannelInfo(id)?.Precision ?? -1;

        #endregion

        #region Logging

        /// <summary>The tune compatibilities of the vehicles seen since the last cleanup.</summary>
        public static string[] GetTuneCompatsSeen()
        {
            lock (sync)
                return tuneCompatsSeen.ToArray();
        }

        /// <summary>Records the tune compatibility of a vehicle seen (DefinitionManager calls it when an ECU connects).</summary>
        internal static void AddTuneCompatSeen(string tuneCompat)
        {
            lock (sync)
                tuneCompatsSeen.Add(tuneCompat);
        }

        /// <summary>
        /// Called once a run has been saved or dropped: clears the logged samples and the tune
        /// compatibilities seen.
        /// </summary>
        public static void DoPostLoggingCleanup()
        {
            lock (sync)
            {
                foreach (Channel channel in available.Values)
                    channel.LoggedSamples.Clear();
                tuneCompatsSeen.Clear();
            }
        }

        #endregion
    }
}
