using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("MELDEVO Marine", "C3 CMDM")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the CMDM C3 device")]
    public sealed class C3DeviceMELDEVOMarineChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceMELDEVOMarineChannelProvider" /> class.
        /// </summary>
        public C3DeviceMELDEVOMarineChannelProvider() : base((DORLATIX.Channels.SourceTypeID)884)
        {
        }
    }
}
