using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Providers;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Keeps the devices known to the program: attached (seen) and connected (with a driver). The
    /// events are raised on the thread that connects or disconnects the device. A device whose ID
    /// is the default one names no device (e.g. a probe made to read a unit's identity) and is
    /// never recorded.
    /// </summary>
    public static class DeviceService
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<DeviceID, Device> attached = new Dictionary<DeviceID, Device>();
        private static readonly HashSet<DeviceID> connected = new HashSet<DeviceID>();
        private static readonly Dictionary<DeviceID, IDeviceProvider> providerOf = new Dictionary<DeviceID, IDeviceProvider>();
        private static readonly List<IDeviceProvider> providers = new List<IDeviceProvider>();

        public static event DeviceEventHandler DeviceConnected;

        public static event DeviceEventHandler DeviceDisconnected;

        /// <summary>Raised after DeviceConnected and after DeviceDisconnected (see IsDeviceConnected).</summary>
        public static event DeviceEventHandler DeviceConnectedChanged;

        /// <summary>Raised when a device is first seen, before any driver is installed.</summary>
        public static event DeviceEventHandler DeviceAttached;

        public static DeviceConnections Connections { get; } = new DeviceConnections();

        public static Device GetDevice(DeviceID id)
        {
            lock (sync)
                return attached.TryGetValue(id, out Device device) ? device : null;
        }

        public static T GetDevice<T>(DeviceID id) where T : class, IDevice
        {
            return GetDevice(id) as T;
        }

        public static T[] GetAttachedDevices<T>() where T : class, IDevice
        {
            lock (sync)
                return attached.Values.OfType<T>().ToArray();
        }

        public static T GetAttachedDevice<T>() where T : class, IDevice
        {
            return GetAttachedDevices<T>().FirstOrDefault();
        }

        public static IDeviceInfo GetDeviceInfo(DeviceID id)
        {
            return GetDevice(id)?.GetInfo();
        }

        public static bool IsDeviceConnected(DeviceID id)
        {
            lock (sync)
                return connected.Contains(id);
        }

        /// <summary>The device's configuration data file as its provider reads it; null without a device or such a provider.</summary>
        public static DataFile getDataFile(DeviceID id)
        {
            Device device = GetDevice(id);
            return device == null ? null : (getAssociatedProvider(device) as IDataFileProvider)?.ReadDataFile(device);
        }

        public static DeviceID[] GetAttached()
        {
            lock (sync)
                return attached.Keys.ToArray();
        }

        public static DeviceID[] GetConnected()
        {
            lock (sync)
                return connected.ToArray();
        }

        public static IDevice[] GetConnectedDevices()
        {
            lock (sync)
                return connected.Select(id => (IDevice)attached[id]).ToArray();
        }

        /// <summary>The first connected device of type T, or null.</summary>
        public static T GetConnectedDevice<T>() where T : class, IDevice
        {
            return GetConnectedDevices().OfType<T>().FirstOrDefault();
        }

        /// <summary>The device providers made so far.</summary>
        public static IDeviceProvider[] GetProviders()
        {
            lock (sync)
                return providers.ToArray();
        }

        internal static void OnProviderCreated(IDeviceProvider provider)
        {
            lock (sync)
                providers.Add(provider);
        }

        /// <summary>The provider that added the device, or null.</summary>
        public static IDeviceProvider getAssociatedProvider(IDevice device)
        {
            lock (sync)
                return providerOf.TryGetValue(device.ID, out IDeviceProvider provider) ? provider : null;
        }

        /// <summary>
        /// Forgets the device: its drivers are removed and its provider drops it, so the unit is
        /// made anew when it is next found.
        /// </summary>
        public static void RemoveDevice(Device device)
        {
            device.UninstallDriver();
            (getAssociatedProvider(device) as IDeviceList)?.Forget(device);
            lock (sync)
            {
                if (attached.TryGetValue(device.ID, out Device known) && known == device)
                {
                    attached.Remove(device.ID);
                    providerOf.Remove(device.ID);
                }
            }
        }

        /// <summary>Reports that a unit was found but is in use by another connection.</summary>
        public static void PostDeviceAlreadyConnectedEvent(SourceTypeID source, bool wasAlreadyConnected)
        {
            Diagnostics.Logger.Warning(string.Format("A {0} device is already connected elsewhere{1}.", source,
                wasAlreadyConnected ? " (a unit was opened here before)" : ""));
        }

        internal static void OnAdded(Device device, IDeviceProvider provider)
        {
            if (device.ID == default(DeviceID))
                return;
            lock (sync)
                providerOf[device.ID] = provider;
        }

        internal static void OnAttached(Device device)
        {
            if (device.ID == default(DeviceID))
                return;
            lock (sync)
            {
                if (attached.TryGetValue(device.ID, out Device known) && known == device)
                    return;
                attached[device.ID] = device;
            }
            DeviceAttached?.Invoke(device, new DeviceEventArgs(device.ID));
        }

        internal static void OnConnected(Device device)
        {
            if (device.ID == default(DeviceID))
                return;
            lock (sync)
            {
                attached[device.ID] = device;
                connected.Add(device.ID);
            }
            DeviceConnected?.Invoke(device, new DeviceEventArgs(device.ID));
            DeviceConnectedChanged?.Invoke(device, new DeviceEventArgs(device.ID));
        }

        internal static void OnDisconnected(Device device)
        {
            lock (sync)
            {
                if (!connected.Remove(device.ID))
                    return;
            }
            DeviceDisconnected?.Invoke(device, new DeviceEventArgs(device.ID));
            DeviceConnectedChanged?.Invoke(device, new DeviceEventArgs(device.ID));
        }
    }
}
