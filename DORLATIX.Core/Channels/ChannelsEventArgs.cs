using System;

namespace DORLATIX.Channels
{
    /// <summary>The channels a change of the available channel list concerns.</summary>
    public class ChannelsEventArgs : EventArgs
    {
        public ChannelsEventArgs(ChannelID[] ids)
        {
            IDs = ids;
        }

        public ChannelID[] IDs { get; }
    }
}
