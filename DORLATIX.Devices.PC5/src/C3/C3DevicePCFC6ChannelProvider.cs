using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Power Commander Fuel Controller", "C3 PCFC")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the PCFC C3 device")]
    public sealed class C3DevicePCFC6ChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DevicePCFC6ChannelProvider" /> class.
        /// </summary>
        public C3DevicePCFC6ChannelProvider() : base((DORLATIX.Channels.SourceTypeID)983)
        {

        }
    }
}
