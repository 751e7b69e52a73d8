using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Channels
{
    /// <summary>
    /// A channel provider whose channels are the members of the enum T that carry a Channel
    /// attribute: the member's value is the source channel number.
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
            return Channels.Value.Where(c => c.Value.GetCustomAttribute<ChannelAttribute>().Available)
                .Select(c => new ChannelID(sourceType, 0, c.Key))
                .ToArray();
        }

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
            ChannelAttribute attribute = FieldOf(sourceChannel)?.GetCustomAttribute<ChannelAttribute>();
            return attribute == null ? null : new ChannelInfo { Name = GetName(attribute) };
        }

        protected internal override bool IsAlwaysSampled(uint sourceChannel)
        {
            return FieldOf(sourceChannel)?.IsDefined(typeof(AlwaysSampleAttribute)) == true;
        }
    }
}
