using DORLATIX.Design.Delegates;
using DORLATIX.Devices.DFU;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A device provider that installs firmware on its devices.
    /// </summary>
    public interface IOnDeviceUpdateProvider
    {
        /// <returns><c>true</c> when the device was updated.</returns>
        bool UpdateFirmware(IDevice device, DFUFile dfuFile, int encryptionType, ProgressDelegate progressDelegate);
    }
}
