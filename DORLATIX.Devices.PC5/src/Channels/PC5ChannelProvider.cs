/*
 * Registers the PC5 plugin, a BaseChannelProvider bound to the PC5 source type, so its channel
 * names and categories are localized.
 */
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.Channels
{
    [PluginName("Power Commander 5", "PC5")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides support for reading live data from PC5 hardware devices")]
    public class PC5ChannelProvider : BaseChannelProvider
    {
        public PC5ChannelProvider() : base(DORLATIX.Channels.SourceTypeID.PC5)
        {}
    }
}
