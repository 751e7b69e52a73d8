using System;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices.Discovery;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Providers;
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DZX.Devices.USB;

namespace DORLATIX.Devices.PV12
{
    /// <summary>
    /// Finds the Power Vision CX running its application on USB (WinUSB), makes a PV12Device for it
    /// with its PV12Driver running, and drops the device when the unit leaves. Its bootloader side
    /// is PVCXBootProvider's.
    /// </summary>
    [PluginName("PVCX Device Provider")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides communications support for the Power Vision CX")]
    public class PV12Provider : DeviceProvider<PV12Device>
    {
        /// <summary>The vendor and product ID in the path of the unit's WinUSB interface.</summary>
        public const string DeviceIdentifier = "vid_10b6&pid_4007";

        private readonly PV12ChannelProvider channels = new PV12ChannelProvider();

        public PV12Provider()
        {
            ChannelManager.AddSupported(channels.CreateSupportedChannels());
            WinusbNotifier.Instance.DeviceConnectionChanged += WinusbNotifier_DeviceConnectionChanged;
            // A unit plugged in before the provider was made is taken as arriving now.
            foreach (string path in USBDevice.GetAttached().Where(p => p.ToLower().Contains(DeviceIdentifier)))
                Arrive(path);
        }

        private void WinusbNotifier_DeviceConnectionChanged(object sender, WinUSBConnectionChangedEventArgs e)
        {
            if (e.DevicePath == null || !e.DevicePath.ToLower().Contains(DeviceIdentifier))
                return;
            if (e.EventType == WinUSBEventType.Arrival)
            {
                Arrive(e.DevicePath);
                return;
            }
            PV12Device gone;
            lock (devices)
                gone = devices.FirstOrDefault(d => string.Equals(d.Path, e.DevicePath, StringComparison.OrdinalIgnoreCase));
            if (gone != null)
                RemoveDevice(gone);
        }

        /// <summary>Connects a driver, reads the unit's GUID and device info, then adds the device; on failure nothing is added.</summary>
        private void Arrive(string path)
        {
            var device = new PV12Device(GetNextIndex()) { Path = path };
            var driver = new PV12Driver(device, path);
            try
            {
                driver.Connect();
                if (driver.TryReadDeviceGuid(out Guid guid) != CommandResult.OK)
                    throw new DriverException("The PVCX did not give its GUID.");
                device.DeviceGuid = guid;
                device.DeviceInfo = driver.TryReadDeviceInfo();
                device.InstallDriver(driver);
                AddDevice(device);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to install PVCX driver");
                driver.Dispose();
            }
        }
    }
}
