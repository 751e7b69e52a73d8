using System;

namespace DORLATIX.Channels.Replay
{
    /// <summary>The replay of recorded channel values: the time last replayed and its change.</summary>
    public static class ChannelReplayManager
    {
        public static event EventHandler ReplayValuesChanged;

        public static DateTime LastReplayTime { get; private set; }

        /// <summary>Replays the opened runs at a time (from a run's start): listeners show the values then.</summary>
        public static void PostReplay(DateTime time)
        {
            LastReplayTime = time;
            ReplayValuesChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
