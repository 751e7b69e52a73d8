using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Called when a sample is added to a channel.
    /// </summary>
    public delegate void ChannelChangedEvent(ChannelID chanID, Sample sample);

    /// <summary>
    /// An available channel: its info, its latest sample and, while logging, every sample since
    /// logging began.
    /// </summary>
    public class Channel
    {
        internal readonly List<Sample> LoggedSamples = new List<Sample>();

        /// <summary>The samples of the last RecentSeconds, for measuring the live sample rate and reading a value a moment back.</summary>
        internal readonly Queue<Sample> RecentSamples = new Queue<Sample>();

        internal const int RecentSeconds = 10;

        public Channel(ChannelID id, ChannelInfo info)
        {
            ID = id;
            Info = info;
        }

        public ChannelID ID { get; }

        public ChannelID ChanID => ID;

        public ChannelInfo Info { get; }

        internal Sample Latest { get; set; }

        /// <summary>
        /// A copy of the channel's recent samples (the last RecentSeconds, oldest first), taken
        /// under the registry's lock so that drawing from it never holds up new samples. Hand it
        /// back with UnlockSampleBuffer.
        /// </summary>
        public List<Sample> LockSampleBuffer()
        {
            lock (ChannelManager.Sync)
                return new List<Sample>(RecentSamples);
        }

        /// <summary>Ends the use of a buffer from LockSampleBuffer; false for no buffer.</summary>
        public bool UnlockSampleBuffer(List<Sample> buffer)
        {
            return buffer != null;
        }

        /// <summary>
        /// The value (in the selected unit) at a time among the recent samples, interpolated
        /// between the samples around it; NaN when the time is outside them (older than the
        /// oldest or newer than the newest), so that a channel that stopped is not read as live.
        /// </summary>
        public double GetBufferedValueAtTime(DateTime time)
        {
            List<Sample> buffer = LockSampleBuffer();
            Sample before = buffer.LastOrDefault(s => s.Time <= time);
            Sample after = buffer.FirstOrDefault(s => s.Time >= time);
            if (before == null || after == null)
                return double.NaN;
            if (after.Time == before.Time)
                return before.Value;
            return before.Value + (after.Value - before.Value) * (time - before.Time).TotalMilliseconds / (after.Time - before.Time).TotalMilliseconds;
        }

        public event ChannelChangedEvent OnChannelChanged;

        /// <summary>
        /// The value at a time from samples sorted by time: interpolated between the samples
        /// around it, the first or last one's outside them; NaN for no samples. prev and next are
        /// the pair found last, so a caller stepping forward in time passes them back in to skip
        /// the search. The value is in the selected unit when converted, else in the channel's own.
        /// </summary>
        public static double GetValueAtTime(List<Sample> samples, System.DateTime time, ref Sample prev, ref Sample next, bool converted)
        {
            if (samples == null || samples.Count == 0)
                return double.NaN;
            if (prev == null || next == null || prev.Time > time || next.Time < time)
            {
                int lo = 0, hi = samples.Count - 1;
                while (lo < hi)
                {
                    int mid = (lo + hi + 1) / 2;
                    if (samples[mid].Time <= time)
                        lo = mid;
                    else
                        hi = mid - 1;
                }
                prev = samples[lo];
                next = lo + 1 < samples.Count ? samples[lo + 1] : samples[lo];
            }
            double before = converted ? prev.Value : prev.UnconvertedValue;
            double after = converted ? next.Value : next.UnconvertedValue;
            if (time <= prev.Time || next.Time == prev.Time)
                return before;
            if (time >= next.Time)
                return after;
            return before + (after - before) * (time - prev.Time).TotalMilliseconds / (next.Time - prev.Time).TotalMilliseconds;
        }

        internal void RaiseChanged(Sample sample)
        {
            OnChannelChanged?.Invoke(ID, sample);
        }
    }
}
