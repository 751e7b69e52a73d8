using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Keeps the devices known to the program: attached (seen) and connected (with a driver). The
    /// events are raised on the thread that connects or disconnects the device.
    /// </summary>
    public static class DeviceService
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<DeviceID, Device> attached = new Dictionary<DeviceID, Device>();
        private static readonly HashSet<DeviceID> connected = new HashSet<DeviceID>();

        public static event DeviceEventHandler DeviceConnected;

        public static event DeviceEventHandler DeviceDisconnected;

        public static DeviceConnections Connections { get; } = new DeviceConnections();

        public static IDevice GetDevice(DeviceID id)
        {
            lock (sync)
                return attached.TryGetValue(id, out Device device) ? device : null;
        }

        public static IDeviceInfo GetDeviceInfo(DeviceID id)
        {
            return GetDevice(id)?.GetInfo();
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

        internal static void OnConnected(Device device)
        {
            lock (sync)
            {
                attached[device.ID] = device;
                connected.Add(device.ID);
            }
            DeviceConnected?.Invoke(device, new DeviceEventArgs(device.ID));
        }

        internal static void OnDisconnected(Device device)
        {
            lock (sync)
            {
                if (!connected.Remove(device.ID))
                    return;
            }
            DeviceDisconnected?.Invoke(device, new DeviceEventArgs(device.ID));
        }
    }
}
