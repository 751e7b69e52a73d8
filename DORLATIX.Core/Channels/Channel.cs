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

        public Channel(ChannelID id, ChannelInfo info)
        {
            ID = id;
            Info = info;
        }

        public ChannelID ID { get; }

        public ChannelInfo Info { get; }

        internal Sample Latest { get; set; }

        public event ChannelChangedEvent OnChannelChanged;

        internal void RaiseChanged(Sample sample)
        {
            OnChannelChanged?.Invoke(ID, sample);
        }
    }
}
