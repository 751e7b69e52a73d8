using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Quarero RPM", "C3 RPM")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the RPM C3 device")]
    public sealed class C3DeviceRPMChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceRPMChannelProvider" /> class.
        /// </summary>
        public C3DeviceRPMChannelProvider() : base((DORLATIX.Channels.SourceTypeID)994)
        {

        }
    }
}
