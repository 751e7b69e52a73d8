using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Reflash.definition;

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
        private static readonly Dictionary<string, ECUDefinition> definitions = new Dictionary<string, ECUDefinition>();

        /// <summary>Makes an ECU definition known under its tune compatibility (replacing one known before).</summary>
        public static void AddDefinition(ECUDefinition definition)
        {
            lock (definitions)
                definitions[definition.EcuID.TuneCompat] = definition;
        }

        /// <summary>
        /// Every known definition: the definition files (*.xml) shipped in the program's
        /// Definitions folder, read on the first call, and those added since.
        /// </summary>
        public static IEnumerable<ECUDefinition> GetAllDefinitions()
        {
            lock (definitions)
            {
                if (!filesLoaded)
                {
                    filesLoaded = true;
                    string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Definitions");
                    if (Directory.Exists(folder))
                    {
                        foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f))
                        {
                            ECUDefinition definition = ECUDefinition.Load(file);
                            if (!definitions.ContainsKey(definition.TuneCompatibility))
                            {
                                definitions.Add(definition.TuneCompatibility, definition);
                                // Its monitors' channels are supported, so a device may post the ECU's values on them.
                                ChannelManager.AddSupported(definition.Monitors.Values.Where(m => m.Channel != null).Select(m => new Channel(m.Channel, new ChannelInfo { Name = m.Name })).ToArray());
                            }
                        }
                    }
                }
                return definitions.Values.ToArray();
            }
        }

        private static bool filesLoaded;

        /// <summary>The definition for the tune compatibility (among all known, as GetAllDefinitions gives them); false when none is known.</summary>
        public static bool TryGetDefiniton(string tuneCompat, out ECUDefinition definition)
        {
            GetAllDefinitions();
            lock (definitions)
                return definitions.TryGetValue(tuneCompat, out definition);
        }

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
