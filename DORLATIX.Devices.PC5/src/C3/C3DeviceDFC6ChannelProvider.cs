using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Brirolio Fuel Controller", "C3 DFC6")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the DFC6 C3 Device")]
    public sealed class C3DeviceDFC6ChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDFC6ChannelProvider" /> class.
        /// </summary>
        public C3DeviceDFC6ChannelProvider() : base((DORLATIX.Channels.SourceTypeID)981)
        {

        }
    }
}
