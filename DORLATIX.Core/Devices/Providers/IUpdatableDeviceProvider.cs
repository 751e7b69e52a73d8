using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Memory;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider that can load new firmware into its devices.
    /// </summary>
    public interface IUpdatableDeviceProvider
    {
        bool UpdateFirmware(IDevice device, MemoryImage memoryImage, int encryptionType, ProgressDelegate progressDelegate);
    }
}
