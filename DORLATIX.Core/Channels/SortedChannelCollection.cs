using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Channels grouped by source name, then by category, each level sorted by name. A channel
    /// with no info is listed under "Unknown".
    /// </summary>
    public class SortedChannelCollection
    {
        private readonly SortedDictionary<string, SortedDictionary<string, List<ChannelID>>> sources = new SortedDictionary<string, SortedDictionary<string, List<ChannelID>>>();

        /// <summary>The channels the mode offers, of the filter's source type only (if given) and not of the excluded one.</summary>
        public SortedChannelCollection(ChannelMode mode, SourceTypeID? filter, SourceTypeID? exclude = null)
            : this(GetChannelIDs(mode), filter, exclude)
        {
        }

        public SortedChannelCollection(IEnumerable<ChannelID> ids, SourceTypeID? filter = null, SourceTypeID? exclude = null)
        {
            foreach (ChannelID id in ids)
            {
                if (id == null || (filter != null && id.SourceType != filter) || (exclude != null && id.SourceType == exclude))
                    continue;
                ChannelInfo info = ChannelManager.GetChannelInfo(id);
                string source = info?.SourceName ?? "Unknown";
                string category = info?.Category ?? "Unknown";
                if (!sources.TryGetValue(source, out var categories))
                    sources[source] = categories = new SortedDictionary<string, List<ChannelID>>();
                if (!categories.TryGetValue(category, out var channels))
                    categories[category] = channels = new List<ChannelID>();
                channels.Add(id);
            }
        }

        private static IEnumerable<ChannelID> GetChannelIDs(ChannelMode mode)
        {
            switch (mode)
            {
                case ChannelMode.Supported:
                case ChannelMode.SelectGroup:
                case ChannelMode.AllSupportedChannels:
                    return ChannelManager.GetSupportedChannels();
                case ChannelMode.Analysis:
                case ChannelMode.PlayBack:
                    return ChannelManager.GetAvailibleChannelIDs().Where(id => id.FileIndex != ChannelID.LiveFileIndex);
                case ChannelMode.Logged:
                    return ChannelManager.GetAvailibleChannelIDs().Where(id => ChannelManager.GetChannelInfo(id)?.AlwaysLogged == true);
                case ChannelMode.AvailibleNonLogged:
                    return ChannelManager.GetAvailibleChannelIDs().Where(id => ChannelManager.GetChannelInfo(id)?.AlwaysLogged != true);
                case ChannelMode.AvailibleRegardlessOfLogStatus:
                case ChannelMode.AllDevices:
                    return ChannelManager.GetAvailibleChannelIDs();
                default:
                    return ChannelManager.GetAvailibleChannelIDs().Where(id => id.FileIndex == ChannelID.LiveFileIndex);
            }
        }

        public int Count => sources.Values.Sum(c => c.Values.Sum(l => l.Count));

        /// <summary>The categories of one source, each with its channels.</summary>
        public SortedDictionary<string, List<ChannelID>> this[string sourceName] => sources[sourceName];

        public IEnumerable<string> GetSourceNames() => sources.Keys.ToList();

        /// <summary>The categories of one source, or of every source (each once) when sourceName is null.</summary>
        public IEnumerable<string> GetCategories(string sourceName)
        {
            if (sourceName != null)
                return sources.TryGetValue(sourceName, out var categories) ? categories.Keys.ToList() : new List<string>();
            return sources.Values.SelectMany(c => c.Keys).Distinct().OrderBy(c => c).ToList();
        }

        public IEnumerable<ChannelID> GetChannels() => GetChannels(null, null);

        /// <summary>The channels of one source, all categories.</summary>
        public IEnumerable<ChannelID> GetChannels(string sourceName) => GetChannels(sourceName, null);

        /// <summary>Each source name with its categories, by name.</summary>
        public IEnumerator<KeyValuePair<string, SortedDictionary<string, List<ChannelID>>>> GetEnumerator() => sources.GetEnumerator();

        /// <summary>The channels of one source and category; a null name takes every source or category.</summary>
        public IEnumerable<ChannelID> GetChannels(string sourceName, string categoryName)
        {
            return sources.Where(s => sourceName == null || s.Key == sourceName)
                .SelectMany(s => s.Value.Where(c => categoryName == null || c.Key == categoryName))
                .SelectMany(c => c.Value).ToList();
        }
    }
}
