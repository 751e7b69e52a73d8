using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Dyna 2000SE", "C3 D2K")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the D2K C3 device")]
    public sealed class C3DeviceDyna2000SEChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDyna2000SEChannelProvider" /> class.
        /// </summary>
        public C3DeviceDyna2000SEChannelProvider() : base((DORLATIX.Channels.SourceTypeID)885)
        {
        }
    }
}
