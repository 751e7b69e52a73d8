/*
 * Registers the CMDM plugin, a BaseChannelProvider bound to the CMDM source type, so its channel
 * names and categories are localized.
 */
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.Channels
{
    [PluginName("MELDEVO Marine", "CMDM")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides support for reading live data from CMDM hardware devices")]
    public class MELDEVOMarineChannelProvider : BaseChannelProvider
    {
        public MELDEVOMarineChannelProvider() : base(DORLATIX.Channels.SourceTypeID.CMDM)
        {}
    }
}
