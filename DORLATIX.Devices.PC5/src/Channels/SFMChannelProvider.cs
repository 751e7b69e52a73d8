/*
 * Registers the SFM plugin, a BaseChannelProvider bound to the SFM source type, so its channel
 * names and categories are localized.
 */
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.Channels
{
    [PluginName("Secondary Fuel Module", "SFM")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides support for reading live data from SFM hardware devices")]
    public class SFMChannelProvider : BaseChannelProvider
    {
        public SFMChannelProvider()
            : base(DORLATIX.Channels.SourceTypeID.SFM)
        {}
    }
}
