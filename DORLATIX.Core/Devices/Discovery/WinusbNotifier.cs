using System;
using DORLATIX.Utils;

namespace DORLATIX.Devices.Discovery
{
    public enum WinUSBEventType
    {
        Arrival,
        Removal
    }

    public class WinUSBConnectionChangedEventArgs : EventArgs
    {
        public string DevicePath { get; set; }

        public WinUSBEventType EventType { get; set; }
    }

    public delegate void DeviceConnectionChangedHandler(object sender, WinUSBConnectionChangedEventArgs e);

    /// <summary>
    /// Tells the device providers when a WinUSB device interface arrives or is removed. The USB
    /// transport reports each change (on Windows the system's device-change notice); listeners hear
    /// it on the UI thread when there is one, as a Windows notice window would deliver it.
    /// </summary>
    public sealed class WinusbNotifier
    {
        private WinusbNotifier()
        {
        }

        public static WinusbNotifier Instance { get; } = new WinusbNotifier();

        public event DeviceConnectionChangedHandler DeviceConnectionChanged;

        public void OnDeviceChange(string devicePath, WinUSBEventType eventType)
        {
            var args = new WinUSBConnectionChangedEventArgs { DevicePath = devicePath, EventType = eventType };
            Antifreeze.AutoBeginInvoke_Async(() => DeviceConnectionChanged?.Invoke(this, args));
        }
    }
}
