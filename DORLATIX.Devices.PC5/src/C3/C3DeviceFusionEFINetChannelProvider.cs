using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Fusion EFI Network", "C3 Fusion EFI Network")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the Fusion EFI network C3 device")]
    public sealed class C3DeviceFusionEFINetChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceFusionEFINetChannelProvider" /> class.
        /// </summary>
        public C3DeviceFusionEFINetChannelProvider() : base((DORLATIX.Channels.SourceTypeID)990)
        {
        }
    }
}
