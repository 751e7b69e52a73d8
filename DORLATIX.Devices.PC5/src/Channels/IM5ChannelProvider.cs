/*
 * Registers the IM5 plugin, a BaseChannelProvider bound to the IM5 source type, so its channel
 * names and categories are localized.
 */
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.Channels
{
    [PluginName("Ignition Module", "IM5")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides support for reading live data from IM5 hardware devices")]
    public class IM5ChannelProvider : BaseChannelProvider
    {
        public IM5ChannelProvider() : base(DORLATIX.Channels.SourceTypeID.IM5)
        { }
    }
}
