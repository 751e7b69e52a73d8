using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("TAB Performance", "C3 TAB")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the TAB C3 device")]
    public sealed class C3DeviceTABChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceTABChannelProvider" /> class.
        /// </summary>
        public C3DeviceTABChannelProvider() : base((DORLATIX.Channels.SourceTypeID)995)
        {

        }
    }
}
