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
    public static class ChannelManager
    {
        private static readonly object sync = new object();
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
            return new ChannelID(id.SourceType, id.SourceIndex, id.SourceChannel, id.ChannelType, id.FileIndex);
        }

        #region Available channels

        public static void AddAvailableChannel(ChannelID id, ChannelInfo info)
        {
            lock (sync)
            {
                if (!available.ContainsKey(id))
                    available[Copy(id)] = new Channel(Copy(id), info);
            }
        }

        public static void RemoveAvailable(ChannelID[] ids)
        {
            lock (sync)
            {
                foreach (ChannelID id in ids)
                    available.Remove(id);
            }
        }

        /// <summary>As RemoveAvailable for one channel; false when it was not available.</summary>
        public static bool TryRemoveAvailable(ChannelID id)
        {
            lock (sync)
                return id != null && available.Remove(id);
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
            foreach (Channel channel in channels)
                AddAvailableChannel(channel.ID, channel.Info);
        }

        /// <summary>Makes supported channels available again; IDs that are not supported are skipped.</summary>
        public static void AddAvailable(params ChannelID[] ids)
        {
            lock (sync)
            {
                foreach (ChannelID id in ids)
                {
                    if (!available.ContainsKey(id) && supported.TryGetValue(id, out Channel channel))
                        available[Copy(id)] = new Channel(Copy(id), channel.Info);
                }
            }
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

        #region Samples

        /// <summary>
        /// Adds a sample to an available channel and notifies the channel's, the ID's and the
        /// global handlers, in that order. A sample for a channel that is not available is dropped.
        /// </summary>
        public static void AddChannelSample(ChannelID id, Sample sample)
        {
            Channel channel;
            ChannelChangedEvent idHandlers;
            lock (sync)
            {
                if (!available.TryGetValue(id, out channel))
                    return;
                sample.UnitId = channel.Info.UnitId;
                channel.Latest = sample;
                if (logging)
                    channel.LoggedSamples.Add(sample);
                changedHandlers.TryGetValue(id, out idHandlers);
            }

            channel.RaiseChanged(sample);
            idHandlers?.Invoke(channel.ID, sample);
            ChannelChanged?.Invoke(channel.ID, sample);
        }

        /// <summary>As AddChannelSample; false (and nothing added) when the channel is not available.</summary>
        public static bool TryAddChannelSample(ChannelID id, Sample sample)
        {
            if (!IsAvailable(id))
                return false;
            AddChannelSample(id, sample);
            return true;
        }

        /// <summary>The samples logged for a channel since logging started (none if it is not available).</summary>
        public static List<Sample> GetAllChannelSamples(ChannelID id)
        {
            lock (sync)
                return available.TryGetValue(id, out Channel channel) ? new List<Sample>(channel.LoggedSamples) : new List<Sample>();
        }

        public static Sample GetChannelLatestSample(ChannelID id)
        {
            lock (sync)
                return available.TryGetValue(id, out Channel channel) ? channel.Latest : null;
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

        public static void Deactivate(Guid lease, ChannelID id)
        {
            lock (sync)
            {
                if (leases.TryGetValue(lease, out Lease l))
                    l.Channels.Remove(id);
            }
        }

        /// <summary>The channels some lease has activated (each once).</summary>
        public static ChannelID[] GetActivatedChannels()
        {
            lock (sync)
                return leases.Values.SelectMany(l => l.Channels).Distinct().Select(Copy).ToArray();
        }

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
