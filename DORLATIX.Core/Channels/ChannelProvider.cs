using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Describes the channels of one source type (their names and which are always sampled). The
    /// last provider made for a source type is the one asked.
    /// </summary>
    public abstract class ChannelProvider
    {
        private static readonly Dictionary<SourceTypeID, ChannelProvider> providers = new Dictionary<SourceTypeID, ChannelProvider>();

        protected ChannelProvider(SourceTypeID sourceType)
        {
            SourceType = sourceType;
            lock (providers)
                providers[sourceType] = this;
        }

        public SourceTypeID SourceType { get; }

        /// <summary>The channels the source can provide, each with its info (none unless a provider lists them).</summary>
        public virtual Channel[] CreateSupportedChannels()
        {
            return new Channel[0];
        }

        /// <summary>The channel's info, or null if the provider does not know it (by default: among the supported channels).</summary>
        protected internal virtual ChannelInfo GetChannelInfo(uint sourceChannel)
        {
            return CreateSupportedChannels().FirstOrDefault(c => c.ID.SourceChannel == sourceChannel)?.Info;
        }

        /// <summary>By default a channel is always sampled when its info says it is always logged.</summary>
        protected internal virtual bool IsAlwaysSampled(uint sourceChannel)
        {
            return GetChannelInfo(sourceChannel)?.AlwaysLogged == true;
        }

        /// <summary>The provider for the source type, or null.</summary>
        public static ChannelProvider Get(SourceTypeID sourceType)
        {
            lock (providers)
                return providers.TryGetValue(sourceType, out ChannelProvider provider) ? provider : null;
        }
    }
}
