using DORLATIX.Channels;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Brirolio Fuel Controller", "C3 DFC5")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the DFC5 C3 Device")]
    public sealed class C3DeviceDFC5ChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceDFC5ChannelProvider" /> class.
        /// </summary>
        public C3DeviceDFC5ChannelProvider(): base((SourceTypeID)998) 
        {

        }
    }
}
