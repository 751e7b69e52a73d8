namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// A device's driver over one path (e.g. a USB device path). It stays installed until it is
    /// uninstalled or, when given an ExpirationTime, until it is not renewed in time.
    /// </summary>
    public abstract class DeviceDriver : ExpiringDeviceDriver
    {
        protected DeviceDriver(IDevice device, string path)
            : base(device, path)
        {
        }
    }
}
