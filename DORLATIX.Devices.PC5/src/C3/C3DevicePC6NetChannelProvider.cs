using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Power Commander 6", "C3 PC6")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the PC6 C3 device")]
    public sealed class C3DevicePC6NetChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DevicePC6NetChannelProvider" /> class.
        /// </summary>
        public C3DevicePC6NetChannelProvider() : base((DORLATIX.Channels.SourceTypeID)980)
        {
        }
    }
}
