/*
 * Finds the handheld over WinUSB and keeps it registered with the device framework. Connection
 * events come from the notifier or from the startup scan in RefreshPV3. Arrivals go to
 * InstallUSBDriver, which connects, reads the GUID, serial and firmware version, and adds the
 * device only when the GUID was read; removals take down the driver's channels and remove every
 * device. A shared flag lets one driver setup run at a time, and the polling timer either sets up
 * a missing driver again or ticks an existing one. Firmware updates hand the device to the boot
 * provider after a jump to boot mode, and auto-update queries all go to one update descriptor.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DFU;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Providers;
using System;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Devices.Discovery;
using DORLATIX.Diagnostics;
using DORLATIX.Devices.PV3.Boot;
using System.Windows.Forms;
using DORLATIX.Utils;
using DORLATIX.Design.Delegates;
using DORLATIX.Extensibility;
using DORLATIX.Extensibility.Plugins;
using System.Collections.Generic;
using DORLATIX.Devices.Updates;

namespace DORLATIX.Devices.PV3
{
    [PluginName("PV3 Device Provider")]
    [PluginCompany("Brirolio Research Inc")]
    [PluginDescription("Provides communications support for the Power Vision 3")]
    public class PV3Provider : PolledDeviceProvider<PV3Device>, IOnDeviceUpdateProvider, IAutoUpdatableProvider
    {
        #region Variables 

        /// <summary>
        /// The shared notifier instance, subscribed once in the constructor.
        /// </summary>
        private WinusbNotifier _notifier;
        /// <summary>
        /// Set when a driver setup starts and cleared in InstallUSBDriver's outer finally, whatever
        /// the outcome of that setup.
        /// </summary>
        private AtomicBool driverSetupInProg = new AtomicBool(false);
        /// <summary>
        /// Created once per provider; each IAutoUpdatableProvider member below reads from this one
        /// instance.
        /// </summary>
        private AutoUpdateDescriptor _updateDescriptor = new PV3UpdateDescriptor();

        #endregion
        #region Constructors

        /// <summary>
        /// RefreshPV3 runs last, after the notifier handler is attached, so a handheld that is
        /// already plugged in goes through the same arrival path as one plugged in later.
        /// </summary>
        public PV3Provider()
            : base()
        {
            removeDriverlessDevices = false; //don't allow this provider to remove the device when the driver is null, we need to own the driver handling for ourselves 
            DORLATIX.Channels.ChannelManager.AddSupported(PV3ChannelProvider.CreateSupportedChannels());
            _notifier = WinusbNotifier.Instance;
            _notifier.DeviceConnectionChanged += new DeviceConnectionChangedHandler(WinusbNotifier_DeviceConnectionChanged);
            RefreshPV3();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists the attached USB device paths and passes the first one whose lowercased path
        /// contains the device-ID text to the arrival handler as a synthetic Arrival event. With no
        /// match nothing happens, and at most one handheld is picked up this way.
        /// </summary>
        public void RefreshPV3()
        {
            var x = DZX.Devices.USB.USBDevice.GetAttached();


            var path = x.FirstOrDefault(p => p.ToLower().Contains("vid_10b6&pid_0f18"));

            if (path != null)
            {
                WinusbNotifier_DeviceConnectionChanged(this, new WinUSBConnectionChangedEventArgs() { DevicePath = path, EventType = WinUSBEventType.Arrival });
            }

        }

        /// <summary>
        /// Being async void, this handler passes no failure back to the notifier; the outer catch
        /// logs anything that escapes. Events with a null path, or with a path that lacks the
        /// device-ID text after lowercasing, are ignored.
        /// </summary>
        private async void WinusbNotifier_DeviceConnectionChanged(object sender, WinUSBConnectionChangedEventArgs e)
        {
            try
            {
                if (e.DevicePath != null)
                {
                    String devPath = e.DevicePath.ToLower();
                    if (devPath.Contains("vid_10b6&pid_0f18"))
                    {
                        if (e.EventType == WinUSBEventType.Arrival)
                        {
                            Logger.WriteLine("PV3 Device Arrival Event Received");
                            // A new device object is made for each arrival, and the path is stored
                            // lowercased. InstallUSBDriver adds it to the list only after the GUID
                            // has been read, so a failed setup leaves no entry behind.
                            PV3Device device = new PV3Device(GetNextIndex());
                            device.Path = devPath;

                            await InstallUSBDriver(device);
                        }
                        else if (e.EventType == WinUSBEventType.Removal)
                        {
                            try
                            {
                                // Removal acts on the first device in the list, not on one matched
                                // by path, and RemoveAll afterwards clears every device.
                                var pv3 = this.devices.FirstOrDefault();
                                if (pv3 != null)
                                {
                                    var drv = pv3.GetDriver() as PV3USBDriver;

                                    if (drv != null)
                                    {
                                        // Channels are removed and the driver is told of the
                                        // detach before RemoveAll drops the device. A failure here
                                        // is logged by the inner catch, so RemoveAll still runs.
                                        drv.RemoveChannels();
                                        drv.SetDeviceDisconnectNotifier(this, new DZX.Devices.Watchers.DeviceDetachedEventArgs(e.DevicePath, DZX.Devices.USB.USBDevice.DefaultInterfaceGuid));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DORLATIX.Diagnostics.Logger.WriteLine("Error while sending DZX detached event! \r\n{0}", ex.ToString());
                            }
                            Logger.WriteLine("PV3 Device Removed");
                            RemoveAll();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Connects a new PV3USBDriver to the device path. Once the GUID is read, it fills the
        /// device's identity, installs the driver and adds the device. When TryToggleTrue returns
        /// false, the method returns at once with nothing done.
        /// </summary>
        private async Task InstallUSBDriver(PV3Device device)
        {
            if (driverSetupInProg.TryToggleTrue())
            {
                try
                {
                    PV3USBDriver driver = new PV3USBDriver(device, device.Path);
                    // Starts as ERR_UNKNOWN so the value is defined if Connect throws; in that
                    // case the outer catch logs the exception.
                    PV3CommandResult result = PV3CommandResult.ERR_UNKNOWN;
                    bool installed = false;
                    try
                    {
                        result = driver.Connect();
                        if (result == PV3CommandResult.OK)
                        {
                            Guid guid = Guid.Empty;
                            int tries = 0;
                            Boolean success = false;
                            // tries is compared before it increments, so the checks see 0, 1, 2
                            // and 3 and ReadDeviceGUID is attempted up to four times. Only
                            // TimeoutException is retried; any other exception leaves the loop and
                            // reaches the catch below, after which the finally disposes the
                            // driver.
                            do
                            {
                                try
                                {
                                    guid = await driver.ReadDeviceGUID();
                                    success = true;
                                }
                                catch (TimeoutException)
                                {

                                }

                                if (success)
                                {
                                    break;
                                }
                            } while (tries++ < 3);

                            // After four timeouts the device is left out and its driver disposed.
                            if (success)
                            {
                                device.DeviceGuid = guid;

                                // The serial and firmware reads are best effort: any exception
                                // leaves that property null and setup continues.
                                try
                                {
                                    device.DeviceSerialNumber = await driver.ReadSerialNumber();
                                }
                                catch (Exception) { }

                                try
                                {
                                    device.FirmwareVersion = await driver.GetFirmwareVersion();
                                }
                                catch (Exception) { }

                                // Blocks the current thread for 500 ms before the driver is
                                // installed on the device.
                                System.Threading.Thread.Sleep(500);
                                device.InstallDriver(driver);
                                // Set straight after InstallDriver: once the device owns the
                                // driver, a failure in RenewDriver or AddDevice no longer disposes
                                // it in the finally.
                                installed = true;
                                device.RenewDriver(driver.Path);
                                AddDevice(device);
                            }
                            else
                            {
                                Logger.Log("Failed to read PV3 device GUID");
                            }
                        }
                        else
                        {
                            Logger.Log("Failed to connec to PV3");
                        }
                    } //end try
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Failed to install PV3 driver");
                    } //end catch
                    finally
                    {
                        // A driver that was not installed on the device is disposed, also when
                        // the connect succeeded and a later step failed.
                        if (!installed)
                        {
                            driver.Dispose();
                            Logger.Log("Failed to install PV3 driver");
                        }
                    }
                }
                finally
                {
                    driverSetupInProg.Set(false);
                }
            }
        }

        /// <summary>
        /// Copies the list under its lock so the loop runs without holding it. A device whose
        /// driver no longer exists at its path gets a new InstallUSBDriver call, and a device
        /// holding a PV3USBDriver gets TickHandler. Both are queued through
        /// Antifreeze.BeginInvoke_Async rather than run inline, and the setup flag keeps repeated
        /// ticks from starting overlapping setups.
        /// </summary>
        protected override void OnTimerCallback(Object state)
        {
            PV3Device[] devices = null;
            lock (this.devices)
            {
                devices = this.devices.ToArray();
            }
            foreach (PV3Device device in devices)
            {
                if (!device.DriverExists(device.Path))
                {
                    Antifreeze.BeginInvoke_Async( async () => { await InstallUSBDriver(device); });
                }
                else
                {
                    IDeviceDriver idevDriver = device.GetDriver();
                    PV3USBDriver driver = idevDriver as PV3USBDriver;

                    if (driver != null)
                    {
                        Antifreeze.BeginInvoke_Async(() => { driver.TickHandler(); });
                    }
                }
            }
        }


        #endregion


        /// <summary>
        /// Update the firmware on the specified device, using the specified firmware file
        /// </summary>
        /// <param name="device">The device to update</param>
        /// <param name="dfuFile">The firmware file to use for updating</param>
        /// <param name="encryptionType">The encryption type of the firmware file</param>
        /// <param name="progressDelegate">The delegate that receives progress reports</param>
        /// <returns>
        /// <c>true</c>if the device was updated successfully, otherwise <c>false</c>.
        /// </returns>
        public Boolean UpdateFirmware(IDevice device, DFUFile dfuFile, Int32 encryptionType, ProgressDelegate progressDelegate)
        {
            Boolean success = false;

            // Any device that is not a PV3Device gets false at once.
            if (device is PV3Device)
            {
                PV3Device dev = device as PV3Device;
                // Takes the first PV3BootProvider registered with DeviceService.
                // PrepareWaitForBootMode is called with the GUID read at setup and before
                // JumpToBoot, and JumpToBoot throws DriverException when no driver is installed.
                PV3BootProvider bootProvider = DeviceService.GetProviders().OfType<PV3BootProvider>().FirstOrDefault();

                //Start waiting for the device to come back into boot mode
                bootProvider.PrepareWaitForBootMode(dev.DeviceGuid);

                //put PV3 into boot
                dev.JumpToBoot();

                // Seven one-second sleeps on the calling thread, about 7 s in all. Each one
                // reports progress 0 with a countdown that runs from 7 seconds left down to 1.
                for (int i = 0; i < 7; i++)
                {
                    if(progressDelegate != null)
                    {
                        progressDelegate(0, String.Format("Preparing to update...({0} seconds left)", (7 - i)));
                    }

                    System.Threading.Thread.Sleep(1000); //wait for the boot mode to be initialized
                }


                //now wait for the boot mode to be initialized
                if (bootProvider.WaitForBootMode(dev.DeviceGuid, out var boot))
                {
                    // success stays false when WaitForBootMode returns false; otherwise it is
                    // whatever the boot provider's update returns.
                    success = bootProvider.UpdateFirmware(boot, dfuFile, encryptionType, progressDelegate);
                }
            }

            return success;
        }

        #region Updatable Provider Implementation

        AutoUpdateDescriptor IAutoUpdatableProvider.UpdateDescriptor
        {
            get
            {
                return _updateDescriptor;
            }
        }

        /// <summary>
        /// The version and stock code come straight from the single descriptor.
        /// </summary>
        Version IAutoUpdatableProvider.GetDeviceFirmwareVersion(IDevice device)
        {
            return _updateDescriptor.GetDeviceFirmwareVersion(device);
        }

        string IAutoUpdatableProvider.GetStockCode()
        {
            return _updateDescriptor.XMLStockCode;
        }

        IEnumerable<IDevice> IAutoUpdatableProvider.GetDependencies(IDevice dev)
        {
            // A new empty list on each call: no dependent devices are reported.
            return new List<IDevice>();
        }

        #endregion
    }
}
