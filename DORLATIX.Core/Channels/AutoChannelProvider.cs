using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Channels
{
    /// <summary>
    /// A channel provider whose channels are the members of the enum T that carry a Channel
    /// attribute: the member's value is the source channel number. An enum with no such attribute
    /// offers every member but 0, named after the member.
    /// </summary>
    public abstract class AutoChannelProvider<T> : ChannelProvider where T : struct
    {
        protected AutoChannelProvider(SourceTypeID sourceType)
            : base(sourceType)
        {
        }

        public virtual string GetName(ChannelAttribute attribute)
        {
            return attribute.Name;
        }

        /// <summary>The category channels are listed under: the provider's plug-in name.</summary>
        public virtual string GetCategory(ChannelAttribute attribute)
        {
            return GetType().GetCustomAttribute<PluginNameAttribute>()?.Name ?? SourceType.ToString();
        }

        /// <summary>The plug-in's description (its PluginDescription attribute).</summary>
        public virtual string GetDescription(Type pluginType)
        {
            return pluginType.GetCustomAttribute<PluginDescriptionAttribute>()?.Description ?? "";
        }

        /// <summary>New IDs (index 0, live) of the offered channels of T for the source type.</summary>
        public static ChannelID[] GetChannelValueIDs(SourceTypeID sourceType)
        {
            return Attributes.Value.Where(c => c.Value.Available)
                .Select(c => new ChannelID(sourceType, 0, c.Key))
                .ToArray();
        }

        /// <summary>New IDs (index 0, live) of the given members of T for the source type, each once.</summary>
        public static ChannelID[] GetSelectedChannelValueIDs(Enum[] channels, SourceTypeID sourceType)
        {
            return channels.Select(c => Convert.ToUInt32(c)).Distinct()
                .Select(c => new ChannelID(sourceType, 0, c))
                .ToArray();
        }

        private static readonly Lazy<Dictionary<uint, ChannelAttribute>> Attributes = new Lazy<Dictionary<uint, ChannelAttribute>>(() =>
            Channels.Value.Count > 0
                ? Channels.Value.ToDictionary(c => c.Key, c => c.Value.GetCustomAttribute<ChannelAttribute>())
                : typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                    .GroupBy(f => Convert.ToUInt32(f.GetValue(null))).Where(g => g.Key != 0)
                    .ToDictionary(g => g.Key, g => new ChannelAttribute(g.First().Name, 0, true)));

        /// <summary>The members of T that carry a Channel attribute, by channel number.</summary>
        private static readonly Lazy<Dictionary<uint, FieldInfo>> Channels = new Lazy<Dictionary<uint, FieldInfo>>(() =>
            typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsDefined(typeof(ChannelAttribute)))
                .GroupBy(f => Convert.ToUInt32(f.GetValue(null)))
                .ToDictionary(g => g.Key, g => g.First()));

        private static FieldInfo FieldOf(uint sourceChannel)
        {
            return Channels.Value.TryGetValue(sourceChannel, out FieldInfo field) ? field : null;
        }

        protected internal override ChannelInfo GetChannelInfo(uint sourceChannel)
        {
            Attributes.Value.TryGetValue(sourceChannel, out ChannelAttribute attribute);
            return attribute == null ? null : new ChannelInfo { Name = GetName(attribute) };
        }

        protected internal override bool IsAlwaysSampled(uint sourceChannel)
        {
            return FieldOf(sourceChannel)?.IsDefined(typeof(AlwaysSampleAttribute)) == true;
        }
    }
}
