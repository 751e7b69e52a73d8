using System.Collections.Generic;
using DORLATIX.Channels;

namespace DORLATIX.Reflash.control
{
    /// <summary>
    /// Keeps the tune compatibilities (ECU definitions) of the ECUs connected now: a device adds
    /// one when it sees an ECU and removes it when the ECU goes. Each one added also counts as seen
    /// for the run's log (ChannelManager.GetTuneCompatsSeen).
    /// </summary>
    public static class DefinitionManager
    {
        private static readonly List<string> connected = new List<string>();

        public static void AddConnectedTuneCompat(string tuneCompat)
        {
            lock (connected)
                connected.Add(tuneCompat);
            ChannelManager.AddTuneCompatSeen(tuneCompat);
        }

        public static void RemoveConnectedTuneCompat(string tuneCompat)
        {
            lock (connected)
                connected.Remove(tuneCompat);
        }
    }
}
