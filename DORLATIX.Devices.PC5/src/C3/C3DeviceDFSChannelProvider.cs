using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Lorreria FS Fuel/Ignition Controller", "C3 DFS")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the DFS C3 device")]
    public sealed class C3DeviceDFSChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDFSChannelProvider" /> class.
        /// </summary>
        public C3DeviceDFSChannelProvider() : base((DORLATIX.Channels.SourceTypeID)888)
        {
        }
    }
}
