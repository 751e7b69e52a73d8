using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Base of all devices. The device type comes from the class's DeviceTypeID attribute, its
    /// names from DeviceDisplayName and DeviceDescription. A device may have several drivers (e.g.
    /// one per link it is seen on); the last installed one still in place is used. Installing the
    /// first driver connects the device; removing the last disconnects it.
    /// </summary>
    public abstract class Device : IDevice, IDisposable
    {
        private readonly List<IDeviceDriver> drivers = new List<IDeviceDriver>();
        private bool attached;

        protected Device(byte index)
        {
            DeviceTypeID type = GetType().GetCustomAttribute<DeviceTypeID>();
            ID = new DeviceID(type != null ? type.ID : 0, index);
        }

        public DeviceID ID { get; }

        public string DisplayName => GetType().GetCustomAttribute<DeviceDisplayNameAttribute>()?.DisplayName ?? GetType().Name;

        public string DisplayAbbr => GetType().GetCustomAttribute<DeviceDisplayNameAttribute>()?.DisplayAbbr ?? GetType().Name;

        public string Name => DisplayName;

        /// <summary>The device's picture; guarded by ImageLock.</summary>
        protected Image DisplayImage { get; set; }

        protected readonly object ImageLock = new object();

        /// <summary>Setting it makes the device known to the device service as seen.</summary>
        public bool Attached
        {
            get { return attached; }
            protected set
            {
                attached = value;
                if (value)
                    Attach();
            }
        }

        public bool Connected
        {
            get { lock (drivers) return drivers.Count > 0; }
        }

        /// <summary>The device type this instance stands for when it is not its class's (0: its class's).</summary>
        public ushort InstanceTypeId { get; set; }

        public int GetTypeID()
        {
            return InstanceTypeId != 0 ? InstanceTypeId : ID.Type;
        }

        public virtual IDeviceInfo GetInfo()
        {
            var info = new DeviceInfo();
            GetDeviceInfo(info);
            return info;
        }

        /// <summary>Fills in what every device reports: its names, description, picture and drivers.</summary>
        protected void GetDeviceInfo(DeviceInfo info)
        {
            info.DisplayName = DisplayName;
            info.DisplayAbbr = DisplayAbbr;
            info.Description = GetDescription(this);
            lock (ImageLock)
                info.Image = DisplayImage;
            IDeviceDriver active = GetDriver();
            info.DriverInfo = GetDrivers().Select(d => new DeviceDriverInfo
            {
                Active = d == active,
                CommunicationName = d.GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? d.GetType().Name,
                Path = d.Path,
                DriverMode = (d as ExpiringDeviceDriver)?.DriverMode ?? DeviceDriverMode.Main,
            }).ToArray();
        }

        /// <summary>The description of the device's class.</summary>
        public virtual string GetDescription(IDevice device)
        {
            return device.GetType().GetCustomAttribute<DeviceDescriptionAttribute>()?.Description ?? "";
        }

        public IDeviceDriver GetDriver()
        {
            lock (drivers)
                return drivers.LastOrDefault();
        }

        /// <summary>The installed driver at a path (the last one installed there), or null.</summary>
        public IDeviceDriver GetDriver(string path)
        {
            lock (drivers)
                return drivers.LastOrDefault(d => d.Path == path);
        }

        public IDeviceDriver[] GetDrivers()
        {
            lock (drivers)
                return drivers.ToArray();
        }

        /// <summary>Makes the device known as attached (seen, not yet connected).</summary>
        protected void Attach()
        {
            DeviceService.OnAttached(this);
        }

        public virtual void InstallDriver(IDeviceDriver driver)
        {
            bool first;
            lock (drivers)
            {
                drivers.Add(driver);
                first = drivers.Count == 1;
            }
            // The device service is told first: a caller may be waiting for the connection while
            // holding what the device's own connect work (OnConnectedChanged) needs.
            if (first)
            {
                DeviceService.OnConnected(this);
                OnConnectedChanged();
            }
        }

        /// <summary>Removes every driver: the device is disconnected.</summary>
        public virtual void UninstallDriver()
        {
            Uninstall(d => true);
        }

        /// <summary>Restarts the expiration time of the driver at the path.</summary>
        public void RenewDriver(string path)
        {
            foreach (ExpiringDeviceDriver driver in GetDrivers().OfType<ExpiringDeviceDriver>().Where(d => d.Path == path))
                driver.Renew();
        }

        public bool DriverExists(string path)
        {
            return GetDrivers().Any(d => d.Path == path);
        }

        public void UninstallDriver(string path)
        {
            Uninstall(d => d.Path == path);
        }

        private void Uninstall(Func<IDeviceDriver, bool> match)
        {
            IDeviceDriver[] removed;
            bool last;
            lock (drivers)
            {
                removed = drivers.Where(match).ToArray();
                drivers.RemoveAll(d => removed.Contains(d));
                last = removed.Length > 0 && drivers.Count == 0;
            }
            if (last)
            {
                OnConnectedChanged();
                DeviceService.OnDisconnected(this);
            }
            foreach (var driver in removed.OfType<IDisposable>())
                driver.Dispose();
        }

        /// <summary>Called when the device gets its first driver or loses its last one.</summary>
        protected virtual void OnConnectedChanged()
        {
        }

        /// <summary>Removes the drivers and releases what the device holds.</summary>
        public void Dispose()
        {
            Uninstall(d => true);
            OnDisposingManaged();
        }

        protected virtual void OnDisposingManaged()
        {
        }
    }
}
