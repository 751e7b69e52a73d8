/*
 * Finds Power Vision CX units among HID discovery results by vendor and product ID. It creates a
 * device and driver for each new path and drops them when that path is removed. A unit whose GUID
 * was registered through RegisterMainAppRequest is sent to its application and not kept; any other
 * connected unit keeps its installed driver. For firmware updates, PrepareWaitForBootMode arms a
 * reset event for one GUID, the discovery handler sets it when that unit appears in bootloader
 * mode, and WaitForBootMode blocks on it after sending the unit to the bootloader. UpdateFirmware
 * runs that handshake, flattens the memory image and installs it through the driver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Providers;
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Devices.Discovery;
using System.Threading;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.DFU;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Design.Delegates;

namespace DORLATIX.Devices.PV12.boot
{
    [PluginName("PVCX")]
    [PluginCompany("Contoso Ltd")]
    [PluginDescription("Provides communications support for the PVCX device bootloader.")]
    public class PVCXBootProvider : DeviceProvider<PVCXBootDevice>, IUpdatableDeviceProvider
    {
        /// <summary>
        /// GUIDs that are sent to their application when they appear; the register methods guard
        /// the set with its own lock.
        /// </summary>
        private HashSet<Guid> mainAppRequestGuids = new HashSet<Guid>();
        /// <summary>
        /// Set by the discovery handler when the awaited unit appears in bootloader mode, and it
        /// stays set until PrepareWaitForBootMode resets it.
        /// </summary>
        private ManualResetEvent bootDevDetectedEvent = new ManualResetEvent(false);
        /// <summary>
        /// The GUID the event is armed for; read and written only under the lock on
        /// bootDevDetectedEvent.
        /// </summary>
        private Guid deviceToWaitForGuid = Guid.Empty;

        public PVCXBootProvider()
        {
            removeDriverlessDevices = false;

            // Every HID discovery batch is delivered to DiscoveryResults.
            DiscoveryService.SubscribeForResults("HID", DiscoveryResults);
        }

        public const int VendorID = 0x10B6;
        public const int ProductID = 0x4006;

        /// <summary>
        /// Arrival and Current batches are scanned for the matching IDs; a Removal batch removes
        /// the device whose driver path equals the event's device name. Paths are compared
        /// case-insensitively in both cases.
        /// </summary>
        private void DiscoveryResults(object sender, DiscoveryResultsEventArgs e)
        {
            MetaHidInfo metaHidInfo = HidInfo.GetMetaHidInfo(e.Data as HidInfo[]);
            switch (metaHidInfo.EventSource)
            {
                // Find a device to connect
                case EventSource.Arrival:
                case EventSource.Current:
                    IEnumerable<HidInfo> query = from i in (e.Data as HidInfo[])
                                                 where i.VendorId == VendorID && i.ProductId == ProductID
                                                 select i;

                    foreach (HidInfo info in query)
                    {
                        if (info != null)
                        {
                            // Check for already connected devices
                            bool exists = false;
                            // devices is locked only for this scan; the new device is added after
                            // the lock is released.
                            lock (devices)
                            {
                                foreach (PVCXBootDevice dev in devices)
                                {
                                    PVCXBootDriver drv = dev.GetDriver() as PVCXBootDriver;
                                    if (drv != null && drv.Path.Equals(info.Path, StringComparison.OrdinalIgnoreCase))
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                            }

                            if (exists == false)
                            {
                                // New device!
                                PVCXBootDevice device = new PVCXBootDevice(GetNextIndex());
                                // The device is added before its driver connects, and is removed
                                // again in finally unless the driver ends up installed.
                                AddDevice(device);

                                PVCXBootDriver driver = new PVCXBootDriver(device, info.Path);

                                bool driverLoaded = false;
                                try
                                {
                                    if (driver.Connect())
                                    {
                                        // A unit whose application start was requested is sent to
                                        // its application and not kept, so its driver is disposed
                                        // and the device removed below.
                                        if (mainAppRequestGuids.Contains(device.Guid))
                                        {
                                            driver.ExecuteUserApp();
                                        }
                                        else
                                        {
                                            device.InstallDriver(driver);
                                            driverLoaded = true;

                                            if (driver.DriverMode == DeviceDriverMode.Bootloader)
                                            {
                                                // Shares the lock with PrepareWaitForBootMode, so a
                                                // GUID change and event reset cannot interleave with
                                                // this check and Set.
                                                lock (bootDevDetectedEvent)
                                                {
                                                    if (driver.Guid == deviceToWaitForGuid)
                                                        bootDevDetectedEvent.Set();
                                                }
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex.ToString());
                                }
                                finally
                                {
                                    // Covers a failed Connect, a thrown exception and the redirect
                                    // to the application alike.
                                    if (driverLoaded == false)
                                    {
                                        driver.Dispose();
                                        RemoveDevice(device);
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Disconnections are based on events
                case EventSource.Removal:
                    // Removal needs the event's device name; without one nothing is removed.
                    if (metaHidInfo.EventSourceDeviceName != null)
                    {
                        PVCXBootDevice remove = null;
                        lock (devices)
                        {
                            foreach (PVCXBootDevice device in devices)
                            {
                                PVCXBootDriver driver = device.GetDriver() as PVCXBootDriver;
                                if (driver != null && driver.Path.Equals(metaHidInfo.EventSourceDeviceName, StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    remove = device;
                                    break;
                                }
                            }
                        }

                        if (remove != null)
                        {
                            RemoveDevice(remove);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the event and records the GUID together, so an earlier Set cannot satisfy the
        /// next wait. Call it before the unit is told to jump.
        /// </summary>
        public void PrepareWaitForBootMode(Guid deviceGuid)
        {
            lock (bootDevDetectedEvent)
            {
                bootDevDetectedEvent.Reset();
                deviceToWaitForGuid = deviceGuid;
            }
        }

        /// <summary>
        /// Returns true at once when the unit is already in bootloader mode. When it runs its
        /// application, it is sent to the bootloader and the method waits up to ten seconds for
        /// discovery to report it. If the unit is not listed at all, it only waits, relying on an
        /// earlier PrepareWaitForBootMode. The out parameter is looked up again after the wait,
        /// because discovery adds the returning unit as a new device object. Any other mode gives
        /// false without waiting.
        /// </summary>
        public bool WaitForBootMode(Guid deviceGuid, out PVCXBootDevice device)
        {
            bool result = false;
            lock (devices)
            {
                device = devices.FirstOrDefault(d => d.Guid == deviceGuid);
            }

            if (device == null || device.BootupMode == DeviceDriverMode.Main)
            {
                if (device != null)
                {
                    PrepareWaitForBootMode(deviceGuid);
                    device.JumpToBoot();
                }
                if (bootDevDetectedEvent.WaitOne(10000))
                {
                    lock (devices)
                    {
                        device = devices.FirstOrDefault(d => d.Guid == deviceGuid);
                    }

                    if (device != null)
                        result = true;
                }
            }
            else if (device.BootupMode == DeviceDriverMode.Bootloader)
                result = true;

            return result;
        }

        /// <summary>
        /// iDev must be a PVCXBootDevice. The image blocks are sorted and copied into one buffer
        /// indexed from the image's start address, with gaps left zero; for example, blocks at
        /// 0x3000 and 0x3200 land at offsets 0 and 0x200. The buffer is installed from device
        /// address 0x3000 whatever the start address. Any failure is thrown as an exception rather
        /// than returned as false.
        /// </summary>
        public bool UpdateFirmware(IDevice iDev, MemoryImage img, int encryptionType, ProgressDelegate progressDelegate)
        {
            bool result = false;

            PVCXBootDevice pvcxDev = iDev as PVCXBootDevice;
            PrepareWaitForBootMode(pvcxDev.Guid);
            if (WaitForBootMode(pvcxDev.Guid, out pvcxDev) == true)
            {
                PVCXBootDriver driver = pvcxDev.GetDriver() as PVCXBootDriver;

                byte[] firmwareBinary = new byte[img.ContiguousSize];
                int count = 0; // adjust to be from 0 offset

                img.Sort();
                uint firmwareBase = img.StartAddress;
                foreach (MemoryBlock block in img.Blocks)
                {
                    Buffer.BlockCopy(block.Data, 0, firmwareBinary, (int)(block.Address - firmwareBase), (int)block.Data.Length);
                    count += block.Data.Length;
                }

                result = driver.InstallFirmware(firmwareBinary, (EncryptionType)encryptionType, progressDelegate);
                if (result == false)
                {
                    throw new Exception("Unknown error while installing firmware");
                }
            }
            else
            {
                throw new Exception("Unable to enter boot mode");
            }

            return result;
        }

        /// <summary>
        /// Registering the same GUID twice keeps one entry.
        /// </summary>
        public void RegisterMainAppRequest(Guid guid)
        {
            lock (mainAppRequestGuids)
            {
                mainAppRequestGuids.Add(guid);
            }
        }

        /// <summary>
        /// Removing a GUID that is not registered does nothing.
        /// </summary>
        public void UnRegisterMainAppRequest(Guid guid)
        {
            lock (mainAppRequestGuids)
            {
                mainAppRequestGuids.Remove(guid);
            }
        }
    }
}
