using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;

namespace DORLATIX.Devices.Channels
{
    /// <summary>
    /// Feeds a device's live channels into the ChannelManager. ID names the provider's source
    /// (type and index); the channels it made available are named by the source's channel
    /// provider, and those some lease activated, or that are always sampled, are to be read.
    /// </summary>
    public abstract class DeviceChannelValueProvider : ChannelValueProvider
    {
        private readonly HashSet<ChannelID> available = new HashSet<ChannelID>();

        protected readonly IDevice device;

        protected DeviceChannelValueProvider(ChannelID id, IDevice device)
        {
            ID = id;
            this.device = device;
        }

        public ChannelID ID { get; }

        protected void AddAvailable(IEnumerable<ChannelID> ids)
        {
            foreach (ChannelID id in ids)
            {
                ChannelInfo info = ChannelProvider.Get(id.SourceType)?.GetChannelInfo(id.SourceChannel) ?? new ChannelInfo { Name = id.ToString() };
                ChannelManager.AddAvailableChannel(id, info);
                lock (available)
                    available.Add(new ChannelID(id.SourceType, id.SourceIndex, id.SourceChannel));
            }
        }

        protected void RemoveAvailable(IEnumerable<ChannelID> ids)
        {
            ChannelID[] removed = ids.ToArray();
            ChannelManager.RemoveAvailable(removed);
            lock (available)
                available.ExceptWith(removed);
        }

        /// <summary>This source's available channels that a lease activated or that are always sampled.</summary>
        protected ChannelID[] GetActivatedValues()
        {
            var activated = new HashSet<ChannelID>(ChannelManager.GetActivatedChannels());
            lock (available)
                return available.Where(id => activated.Contains(id) || ChannelProvider.Get(id.SourceType)?.IsAlwaysSampled(id.SourceChannel) == true).ToArray();
        }

        /// <summary>Adds a sample of this source's channel to the ChannelManager.</summary>
        protected void PostValue(uint sourceChannel, float value, DateTime timestamp)
        {
            ChannelManager.AddChannelSample(new ChannelID(ID.SourceType, ID.SourceIndex, sourceChannel), new Sample(value, timestamp));
        }
    }
}
