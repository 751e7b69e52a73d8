using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Telnorio Racing PyroPak", "C3 DFR")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the DFR C3 device")]
    public sealed class C3DevicePyroPakChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DevicePyroPakChannelProvider" /> class.
        /// </summary>
        public C3DevicePyroPakChannelProvider() : base((DORLATIX.Channels.SourceTypeID)887)
        {
        }
    }
}
