using System;

namespace DORLATIX.Channels.Replay
{
    /// <summary>The replay of recorded channel values: the time last replayed and its change.</summary>
    public static class ChannelReplayManager
    {
        public static event EventHandler ReplayValuesChanged;

        public static DateTime LastReplayTime { get; private set; }
    }
}
