using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.PC5.C3
{
    /// <summary>
    /// C3 Device Channel Provider
    /// </summary>
    [PluginName("Freedom FPE", "C3 FPE")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides the support of live data from the FPE C3 device")]
    public sealed class C3DeviceFPEChannelProvider : C3DeviceDFC5FamilyChannelProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C3DeviceFPEChannelProvider" /> class.
        /// </summary>
        public C3DeviceFPEChannelProvider() : base((DORLATIX.Channels.SourceTypeID)993)
        {

        }
    }
}
