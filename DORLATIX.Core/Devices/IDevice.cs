using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices
{
    /// <summary>
    /// A device known to the device service.
    /// </summary>
    public interface IDevice
    {
        DeviceID ID { get; }

        IDeviceInfo GetInfo();

        /// <summary>The driver in use: the last installed driver still in place.</summary>
        IDeviceDriver GetDriver();

        IDeviceDriver[] GetDrivers();

        /// <summary>Removes the drivers reached through the path.</summary>
        void UninstallDriver(string path);
    }
}
