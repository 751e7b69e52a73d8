/*
 * Detects the PV3 bootloader over WinUSB and flashes firmware to it. The constructor subscribes to
 * the shared WinusbNotifier and then scans USB paths that are already attached, so a device
 * present at startup goes through the same arrival handler as one plugged in later. On arrival, a
 * PV3BootDriver is connected and installed on a new PV3BootDevice, and only then is the device
 * added to the provider's list. On removal, every device is dropped. The poll timer callback does
 * nothing, so discovery comes only from these notifications.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Management;

using System.Runtime.InteropServices;

using DORLATIX.Devices;
using DORLATIX.Devices.Discovery;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.DFU;
using DORLATIX.Design.Delegates;
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Utils;

namespace DORLATIX.Devices.PV3.Boot
{
    [PluginName("PV3 Bootloader")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides communications support for the PV3 device bootloader.")]
    public class PV3BootProvider : PolledDeviceProvider<PV3BootDevice>, IOnDeviceUpdateProvider
    {                                
        /// <summary>
        /// An arrival that cannot take this flag skips setup entirely rather than waiting for it.
        /// </summary>
        private AtomicBool driverSetupInProg = new AtomicBool(false);

        /// <summary>
        /// PrepareWaitForBootMode resets this event and records the device GUID under a lock on it,
        /// so both happen together.
        /// </summary>
        System.Threading.ManualResetEvent bootDevDetectedEvent = new System.Threading.ManualResetEvent(false);
        private Guid deviceToWaitForGuid = Guid.Empty;

        private WinusbNotifier _notifier;

        public PV3BootProvider() : base()
        {
            _notifier = WinusbNotifier.Instance;
            _notifier.DeviceConnectionChanged += WinusbNotifier_DeviceConnectionChanged;

            // Runs after subscribing, so a device that is already attached is still picked up.
            RefreshPV3Boot();
        }

        public void RefreshPV3Boot()
        {
            // Matching is case-insensitive because each path is lowercased, and only the first
            // match is handled.
            string path = DZX.Devices.USB.USBDevice.GetAttached().FirstOrDefault(p => p.ToLower().Contains("vid_10b6&pid_0f17"));

            if (path != null)
            {
                // Reuses the arrival handler with a synthetic Arrival event so both paths follow
                // the same driver setup.
                WinusbNotifier_DeviceConnectionChanged(this, new WinUSBConnectionChangedEventArgs() {DevicePath = path, EventType = WinUSBEventType.Arrival});
            }
        }

        private void WinusbNotifier_DeviceConnectionChanged(object sender, WinUSBConnectionChangedEventArgs e)
        {
            try
            {
                if (e.DevicePath != null)
                {
                    // The lowercased path is the one stored on the device and passed to the
                    // driver.
                    string devPath = e.DevicePath.ToLower();
                    if (devPath.Contains("vid_10b6&pid_0f17"))
                    {
                        if (e.EventType == WinUSBEventType.Arrival)
                        {
                            Logger.WriteLine("PV3 Boot Device Arrival Event Received");

                            PV3BootDevice pv3Dev = new PV3BootDevice(GetNextIndex());
                            pv3Dev.Path = devPath;
                            InstallUSBDriver(pv3Dev);
                        }
                        else if (e.EventType == WinUSBEventType.Removal)
                        {
                            Logger.WriteLine("PV3 Boot Device Removed");
                            // Removal clears every device, not just the one whose path changed.
                            RemoveAll();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, since this runs both from notifier
                // events and from the constructor.
                Logger.Log(ex);
            }
        }

        void InstallUSBDriver(PV3BootDevice device)
        {
            if (driverSetupInProg.TryToggleTrue())
            {
                try
                {
                    PV3BootDriver driver = new PV3BootDriver(device, device.Path);
                    try
                    {
                        // Connect runs first, so a device whose driver fails to connect is never
                        // installed or added.
                        driver.Connect();
                        device.InstallDriver(driver);
                        device.RenewDriver(driver.Path);
                        this.AddDevice(device);
                    }
                    catch (Exception)
                    {
                        Logger.WriteLine("Failed to install PV3 Boot Driver");
                        // On any failure the driver is disposed and the device is discarded, and
                        // the method returns without throwing.
                        driver.Dispose();
                    }
                }
                finally
                {
                    // Cleared in finally so that a failed setup does not block later arrivals.
                    driverSetupInProg.Set(false);
                }
            }
        }

        /// <summary>
        /// Returns false for anything that is not a PV3BootDevice; otherwise the result comes from
        /// the driver's InstallFirmware.
        /// </summary>
        public bool UpdateFirmware(IDevice device, DFUFile dfuFile, int encryptionType, ProgressDelegate progressDelegate)
        {
            bool success = false;

            if (device is PV3BootDevice)
            {
                PV3BootDriver driver = device.GetDriver() as PV3BootDriver;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                // The whole DFU image is buffered in memory before it is sent.
                dfuFile.ToBinaryStream(ms);                
                
                byte[] binary = ms.ToArray();
                success = driver.InstallFirmware(binary, progressDelegate);
            }

            return success;
        }

        public void PrepareWaitForBootMode(Guid deviceGuid)
        {
            lock (bootDevDetectedEvent)
            {
                bootDevDetectedEvent.Reset();
                deviceToWaitForGuid = deviceGuid;
            }
        }

        /// <summary>
        /// Returns at once without blocking: it reports the first non-null device in the list, read
        /// under a lock on that list.
        /// </summary>
        public bool WaitForBootMode(Guid deviceGuid, out PV3BootDevice device)
        {
            bool success = false;
            lock (devices)    
            {
                device = devices.FirstOrDefault(d => d != null);
                if (device != null)                    
                    success = true;                
            }
            return success;
        }

        protected override void OnTimerCallback(Object state)
        {
            return;
        }

    }
}
