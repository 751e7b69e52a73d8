using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Two Brothers Top Tune", "C3 TBR")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the TBR C3 Device")]
    public sealed class C3DeviceTBRChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceTBRChannelProvider" /> class.
        /// </summary>
        public C3DeviceTBRChannelProvider() : base((DORLATIX.Channels.SourceTypeID)997)
        {

        }
    }
}
