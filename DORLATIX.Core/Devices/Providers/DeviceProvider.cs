using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider of devices of type T: keeps the devices it made and gives each a free index.
    /// </summary>
    public abstract class DeviceProvider<T> : IDeviceProvider, IDeviceList where T : Device
    {
        protected readonly List<T> devices = new List<T>();

        /// <summary>While true, a polled provider drops on each poll the devices that have no driver left.</summary>
        protected bool removeDriverlessDevices = true;

        protected DeviceProvider()
        {
            DeviceService.OnProviderCreated(this);
        }

        /// <summary>The plug-in's description (its PluginDescription attribute).</summary>
        public virtual string GetDescription(Type pluginType)
        {
            return pluginType.GetCustomAttribute<PluginDescriptionAttribute>()?.Description ?? "";
        }

        /// <summary>The lowest index none of this provider's devices has.</summary>
        protected byte GetNextIndex()
        {
            lock (devices)
            {
                byte index = 0;
                while (devices.Any(d => d.ID.Index == index))
                    index++;
                return index;
            }
        }

        protected void AddDevice(T device)
        {
            lock (devices)
                devices.Add(device);
            DeviceService.OnAdded(device, this);
        }

        /// <summary>Drops the device: its drivers are removed and the device service forgets it.</summary>
        protected void RemoveDevice(T device)
        {
            DeviceService.RemoveDevice(device);
        }

        /// <summary>Drops every device of this provider.</summary>
        protected void RemoveAll()
        {
            T[] all;
            lock (devices)
                all = devices.ToArray();
            foreach (T device in all)
                RemoveDevice(device);
        }

        void IDeviceList.Forget(Device device)
        {
            lock (devices)
                devices.Remove(device as T);
        }
    }
}
