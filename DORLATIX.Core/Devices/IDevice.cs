using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices
{
    /// <summary>
    /// A device known to the device service.
    /// </summary>
    public interface IDevice
    {
        DeviceID ID { get; }

        string Name { get; }

        IDeviceInfo GetInfo();

        /// <summary>The driver in use: the last installed driver still in place.</summary>
        IDeviceDriver GetDriver();

        IDeviceDriver[] GetDrivers();

        /// <summary>True while the device has a driver installed.</summary>
        bool Connected { get; }

        /// <summary>Restarts the expiration time of the driver at the path.</summary>
        void RenewDriver(string path);

        /// <summary>Removes the drivers reached through the path.</summary>
        void UninstallDriver(string path);
    }
}
