using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Dyna 3000", "C3 D3K")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the D3K C3 device")]
    public sealed class C3DeviceDyna3000ChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDyna3000ChannelProvider" /> class.
        /// </summary>
        public C3DeviceDyna3000ChannelProvider() : base((DORLATIX.Channels.SourceTypeID)886)
        {
        }
    }
}
