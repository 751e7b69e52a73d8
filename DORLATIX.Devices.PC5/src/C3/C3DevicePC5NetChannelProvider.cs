using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Power Commander 5 Network", "C3 PC5 Network")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the PC5 network C3 device")]
    public sealed class C3DevicePC5NetChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DevicePC5NetChannelProvider" /> class.
        /// </summary>
        public C3DevicePC5NetChannelProvider() : base((DORLATIX.Channels.SourceTypeID)999)
        {
        }
    }
}
