using System.Reflection;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Base of all devices. The device type comes from the class's DeviceTypeID attribute.
    /// Installing a driver connects the device; uninstalling it disconnects it.
    /// </summary>
    public abstract class Device : IDevice
    {
        private IDeviceDriver driver;

        protected Device(byte index)
        {
            DeviceTypeID type = GetType().GetCustomAttribute<DeviceTypeID>();
            ID = new DeviceID(type != null ? type.ID : 0, index);
        }

        public DeviceID ID { get; }

        public virtual IDeviceInfo GetInfo()
        {
            return new DeviceInfo();
        }

        public IDeviceDriver GetDriver()
        {
            return driver;
        }

        public virtual void InstallDriver(IDeviceDriver driver)
        {
            this.driver = driver;
            DeviceService.OnConnected(this);
        }

        public virtual void UninstallDriver()
        {
            if (driver == null)
                return;
            driver = null;
            DeviceService.OnDisconnected(this);
        }
    }
}
