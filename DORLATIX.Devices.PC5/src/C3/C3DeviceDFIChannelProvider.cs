using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Lorreria FI", "C3 FI")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the DFI C3 device")]
    public sealed class C3DeviceDFIChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDFIChannelProvider" /> class.
        /// </summary>
        public C3DeviceDFIChannelProvider() : base((DORLATIX.Channels.SourceTypeID)996)
        {

        }
    }
}
