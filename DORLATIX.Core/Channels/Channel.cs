using System.Collections.Generic;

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

        public event ChannelChangedEvent OnChannelChanged;

        internal void RaiseChanged(Sample sample)
        {
            OnChannelChanged?.Invoke(ID, sample);
        }
    }
}
