using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Power Commander 5 EX", "C3 PC5 EX")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the PC5 EX C3 device")]
    public sealed class C3DevicePC5ExNetChannelProvider : PC5NetChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DevicePC5ExNetChannelProvider" /> class.
        /// </summary>
        public C3DevicePC5ExNetChannelProvider() : base((DORLATIX.Channels.SourceTypeID)889)
        {
        }
    }
}
