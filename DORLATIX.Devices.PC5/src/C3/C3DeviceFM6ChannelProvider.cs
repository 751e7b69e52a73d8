using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Fuel Moto Micro EFI Tuner", "C3 FM")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the FM C3 device")]
    public sealed class C3DeviceFM6ChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceFM6ChannelProvider" /> class.
        /// </summary>
        public C3DeviceFM6ChannelProvider() : base((DORLATIX.Channels.SourceTypeID)982)
        {

        }
    }
}
