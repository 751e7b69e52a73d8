using System.Collections.Generic;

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

        /// <summary>The channel's info, or null if the provider does not know it.</summary>
        protected internal abstract ChannelInfo GetChannelInfo(uint sourceChannel);

        protected internal abstract bool IsAlwaysSampled(uint sourceChannel);

        /// <summary>The provider for the source type, or null.</summary>
        public static ChannelProvider Get(SourceTypeID sourceType)
        {
            lock (providers)
                return providers.TryGetValue(sourceType, out ChannelProvider provider) ? provider : null;
        }
    }
}
