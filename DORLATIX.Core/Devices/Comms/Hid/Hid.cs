using System.Collections.Generic;
using System.Linq;
using DORLATIX.Devices.Discovery;

namespace DORLATIX.Devices.Comms.Hid
{
    /// <summary>
    /// The HID devices present. Each arrival and removal is posted to the "HID" discovery
    /// subscribers as the list of devices present, led by a MetaHidInfo naming the event.
    /// </summary>
    public static class Hid
    {
        private static readonly List<HidDevice> present = new List<HidDevice>();

        public static void Attach(HidDevice device)
        {
            lock (present)
                present.Add(device);
            Post(EventSource.DeviceChange, device);
        }

        public static void Detach(HidDevice device)
        {
            lock (present)
            {
                if (!present.Remove(device))
                    return;
            }
            Post(EventSource.HIDReport, device);
        }

        /// <summary>The device present at the path, or null.</summary>
        public static HidDevice Open(string path)
        {
            lock (present)
                return present.FirstOrDefault(d => string.Equals(d.Info.Path, path, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Reads a feature report (its ID in report[0]) from the device at the path; false when there is none.</summary>
        public static bool GetFeature(string path, byte[] report)
        {
            return Open(path)?.GetFeature(report) == true;
        }

        private static void Post(EventSource source, HidDevice device)
        {
            var infos = new List<HidInfo> { new MetaHidInfo { EventSource = source, EventSourceDeviceName = device.Info.Path } };
            lock (present)
                infos.AddRange(present.Select(d => d.Info));
            DiscoveryService.PostResults("HID", null, infos.ToArray());
        }
    }
}
