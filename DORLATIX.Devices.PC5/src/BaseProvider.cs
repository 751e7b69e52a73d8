/*
 * Tracks devices of the PC5 family that are found by USB HID discovery or by CAN polling, keeping
 * one device object per Guid and installing, swapping or renewing its driver. It then passes
 * firmware, data file, memory and map requests on to that device. The constructors register a
 * discovery callback and, where a CanID is given, a polling callback for each board ID. Discovery
 * results go through ProcessUSBDevice and poll results go through ProcessCANDevice, and both share
 * the devices collection. A USB driver takes the place of a CAN driver, and a CAN driver gives way
 * to a CAN path with a lower priority value. Firmware updates and flash writes first go through
 * TryWaitForBootDevice to get a device that is in boot mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms.Can;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Diagnostics;
using DORLATIX.Files.Binary;
using DORLATIX.Utils;
using DORLATIX.Devices.PC5.Maps;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5
{
    /// <summary>
    /// T needs a public constructor that takes the result of GetNextIndex and a bool. Every device
    /// is built with Activator.CreateInstance using those two arguments, and the call throws if no
    /// such constructor exists.
    /// </summary>
    public abstract class BaseProvider<T> : DeviceProvider<T>,
        IUpdatableDeviceProvider,
        IDataFileProvider,
        IMemoryProvider,
        IMapProvider,
        ISimulateDeviceProvider
        where T : BaseDevice
    {

        #region Constructors

        /// <summary>
        /// Passed to the HID discoverer so that it reports only devices with this product ID to
        /// this provider.
        /// </summary>
        public ProductID ProductID
        {
            get;
            private set;
        }

        /// <summary>
        /// Used only for the CAN polling subscription. The ProductID/BoardID constructor never sets
        /// it, so it keeps its default value there.
        /// </summary>
        public CanID CanID
        {
            get;
            private set;
        }

		/// <summary>
		/// Each entry gets its own pair of subscriptions in the constructors. An empty array from
		/// the params constructor leaves the provider without any subscription.
		/// </summary>
		public BoardID[] BoardIDs
        {
			get;
			private set;
		}

        /// <summary>
        /// Registers the same two callbacks once for each board ID. A board that is listed twice is
        /// therefore subscribed twice.
        /// </summary>
        public BaseProvider(ProductID productID, CanID canID, params BoardID[] boardIDarray)
        {
            this.ProductID = productID;
            this.CanID = canID;
            this.BoardIDs = boardIDarray;
			foreach(BoardID boardID in this.BoardIDs)
			{
				PC5DeviceDiscoverer.SubscribeForPC5Device(boardID, this.ProductID, PC5Discoverer_Results);
				PC5FamilyProvider<BaseDevice>.SubscribeForPC5Device(boardID, this.CanID, PC5Polled_Results);
			}
        }

        /// <summary>
        /// Single-board form of the params constructor, with the same pair of subscriptions.
        /// </summary>
        public BaseProvider(ProductID productID, CanID canID, BoardID boardID)
        {
            this.ProductID = productID;
            this.CanID = canID;
            this.BoardIDs = new BoardID[1];
            this.BoardIDs[0] = boardID;
            PC5DeviceDiscoverer.SubscribeForPC5Device(this.BoardIDs[0], this.ProductID, PC5Discoverer_Results);
            PC5FamilyProvider<BaseDevice>.SubscribeForPC5Device( this.BoardIDs[0], this.CanID, PC5Polled_Results);
        }

        /// <summary>
        /// Localizes the description produced by the base class.
        /// </summary>
        public override string GetDescription(Type pluginType)
        {
            return base.GetDescription(pluginType).Localize();
        }

        /// <summary>
        /// Subscribes only to USB HID discovery. No CAN polling callback is registered, so
        /// ProcessCANDevice is never reached through this provider.
        /// </summary>
        public BaseProvider(ProductID productID, BoardID boardID)
        {
            this.ProductID = productID;
            this.BoardIDs = new BoardID[1];
            this.BoardIDs[0] = boardID;
            PC5DeviceDiscoverer.SubscribeForPC5Device(this.BoardIDs[0], this.ProductID, PC5Discoverer_Results);
        }

        #endregion

        #region Discovery

        /// <summary>
        /// Runs under a lock on the devices collection. On removal-complete it asks every device to
        /// uninstall the driver at the reported path. On an arrival with a non-empty Guid it builds
        /// or refreshes the device for the boot or main interface. In all cases it then prunes USB
        /// drivers whose path is missing from discoveredDevices, which keeps the drivers matched to
        /// the current HID list after any event.
        /// </summary>
        void PC5Discoverer_Results(bool boot, Guid guid, string path, List<HidInfo> discoveredDevices, EventSource eventSource)
        {
            lock (this.devices)
            {
                if (eventSource == EventSource.DEVICE_REMOVAL_COMPLETE)
                {
                    // Loops over a copy so that the devices collection can change while drivers
                    // are being uninstalled.
                    foreach (T device in new List<T>(this.devices))
                    {
                        IDevice dev = (IDevice)device;
                        Logger.Log("PC5: DeviceRemovalComplete: Removing HID driver: " + path, "");
                        dev.UninstallDriver(path);
                    }
                }
                else if (eventSource == EventSource.DEVICE_ARRIVAL && guid != Guid.Empty)
                {
                    Logger.Log("PC5: DeviceArrival: " + path, "");
	                if (boot)
	                {
	                    ProcessUSBDevice(guid, path, "Boot");
	                }
					else
					{
						ProcessUSBDevice(guid, path, "Main");
					}
                }
                
                foreach (T device in new List<T>(this.devices))
                {
                    IDevice dev = (IDevice)device;
                    IDeviceDriver[] drivers = dev.GetDrivers();
                    foreach (IDeviceDriver driver in drivers)
                    {
						// Exact type comparison, so only drivers whose runtime type is exactly one
						// of these two classes are checked against the discovered list.
						if (driver.GetType() == typeof(BaseMainUsbDriver) || driver.GetType() == typeof(BaseBootUsbDriver))
						{ 
							if (!discoveredDevices.Any(i => i.Path == driver.Path))
							{
                                Logger.Log("PC5: Removing device not discovered: " + driver.Path, "");
                                dev.UninstallDriver(driver.Path);
							}
						}
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ProcessUSBDevice and ProcessCANDevice, this does not look for an existing device
        /// with the same Guid before adding a new one.
        /// </summary>
        public BaseDevice CreateNewDevice(Guid guid)
        {
            BaseDevice device = Activator.CreateInstance(typeof(T), new object[] { this.GetNextIndex(), true }) as BaseDevice;

            device.Guid = guid;
            this.AddDevice(device as T);

            return device;
        }

		/// <summary>
		/// Finds the device by Guid, or creates and adds one. If the device has no driver, a USB
		/// driver is installed for the "Main" or "Boot" interface. A CAN driver is swapped for a
		/// USB driver, and an existing USB driver is renewed. Only DeviceAlreadyConnectedException
		/// and DriverException are caught here; any other exception reaches the caller.
		/// </summary>
		protected void ProcessUSBDevice(Guid guid, string path, string interfaceName)
		{
			try
			{
				BaseDevice device = this.devices.FirstOrDefault(d => ((BaseDevice)d).Guid == guid) as BaseDevice;

				if (device == null)
				{
					device = Activator.CreateInstance(typeof(T), new object[] {this.GetNextIndex(), true}) as BaseDevice;

					device.Guid = guid;
					this.AddDevice(device as T);
				}

				BaseDriver driver = device.GetDriver() as BaseDriver;

				if (driver == null)
				{
					Logger.Log("PC5: Creating new USB driver: " + path, "");
					if (interfaceName == "Main")
					{
						driver = new BaseMainUsbDriver(device, path, true);
					}
					else if (interfaceName == "Boot")
					{
						driver = new BaseBootUsbDriver(device, path);
					}

					device.InstallDriver(driver);
				}
				else if (driver is BaseCanDriver)
				{
					// The USB driver is installed before the CAN driver is removed by path, so the
					// device still has a driver between the two steps.
					Logger.Log("PC5: Replacing CAN driver with USB driver: " + (driver as BaseCanDriver).Communication.Path + " -> " + path, "");
					BaseDriver newDriver = null;
					if (interfaceName == "Main")
					{
						newDriver = new BaseMainUsbDriver(device, path, true);
					}
					else if (interfaceName == "Boot")
					{
						newDriver = new BaseBootUsbDriver(device, path);
					}

					device.InstallDriver(newDriver);
					device.UninstallDriver((driver as BaseCanDriver).Communication.Path);
				}
				else
				{
					// A USB driver already exists, so a repeat arrival refreshes it and does not
					// build a new one.
					driver.Renew();
				}
			}
			catch (DeviceAlreadyConnectedException e)
			{
				Logger.Warning(e.Message, Logger.GetString(e));
				// Besides logging, this posts an event that a device with USB as its source is
				// already connected.
				DeviceService.PostDeviceAlreadyConnectedEvent(DORLATIX.Channels.SourceTypeID.USB, false);
			}
			catch (DriverException e)
			{
				Logger.Warning(e.Message, Logger.GetString(e));
			}
		}

		/// <summary>
		/// Returns the device in boot mode, or reports false. With a main USB driver it reads the
		/// Guid, tells the driver to start the boot application and waits up to 20000 ms (20 s) for
		/// a connected device whose driver reports that Guid. It then looks in devices for the
		/// entry with that Guid that carries a boot USB driver. Boot and memory drivers return the
		/// same device at once, a CAN driver throws, and any other driver or no driver gives false.
		/// </summary>
		public bool TryWaitForBootDevice(BaseDevice device, out BaseDevice bootDevice)
		{
			bootDevice = null;
			bool result = false;

			BaseDriver driver = device.GetDriver() as BaseDriver;

			if(driver is BaseMainUsbDriver)
			{
				Guid expectedGuid = device.ReadGuid();

				using(ManualResetEvent bootWaitHandle = new ManualResetEvent(false))
				{
					// May run on another thread for any connected device. It signals only when
					// that device's driver reports the expected Guid.
					DeviceEventHandler connectedHandler = (sender, e) =>
					{ 
						IDevice connectedDevice = DeviceService.GetDevice(e.ID);
						if(connectedDevice is BaseDevice)
						{
							BaseDriver connectedDriver = (connectedDevice as BaseDevice).GetDriver() as BaseDriver;
							if(connectedDriver != null && connectedDriver.ReadGuid() == expectedGuid)
							{
								try
								{
									// The handler can still be running after the using block has
									// disposed the handle, and in that case the exception is
									// swallowed.
									bootWaitHandle.Set();
								}
								catch(ObjectDisposedException)
								{
								}
							}
						}
					};

					try
					{
						// Subscribed before RunBootApplication so that a reconnect that comes
						// quickly is not missed.
						DeviceService.DeviceConnected += connectedHandler;

					    driver.RunBootApplication();

						if(bootWaitHandle.WaitOne(20000))
						{
							// The signal alone is not enough: false is still returned if no device
							// in this provider has the Guid with a boot USB driver.
							bootDevice = this.devices.FirstOrDefault(d => ((BaseDevice)d).Guid == expectedGuid && ((Device)d).GetDriver() is BaseBootUsbDriver) as BaseDevice;
							if(bootDevice != null)
							{
								result = true;
							}
						}
					}
					finally
					{
						// Unsubscribed before the wait handle is disposed, on success, on timeout
						// and on exception.
						DeviceService.DeviceConnected -= connectedHandler;
					}
				}
			}
			else if(driver is BaseBootUsbDriver)
			{
				bootDevice = device;
				result = true;
			}
			else if(driver is BaseCanDriver)
			{
				throw new Exception("Bootmode over CAN is not supported, please connect a USB  cable.");
			}
            else if (driver is BaseMemDriver)
            {
                bootDevice = device;
                result = true;
            }

			return result;
		}

        #endregion

        #region Polling

        void PC5Polled_Results(Guid guid, Can can, int canID, BoardID boardID)
        {
            this.ProcessCANDevice(guid, can, canID, boardID);
        }

        /// <summary>
        /// Same lookup and creation by Guid as the USB path. A device without a driver gets a CAN
        /// driver. A USB driver takes precedence, so CAN results for that device are ignored.
        /// </summary>
        protected void ProcessCANDevice(Guid guid, Can can, int canID, BoardID boardID)
        {
            BaseDevice device = this.devices.FirstOrDefault(d => ((BaseDevice)d).Guid == guid) as BaseDevice;
            if (device == null)
            {
                Logger.Log("PC5: Creating new CAN device: " + can.Path, "");
                device = Activator.CreateInstance(typeof(T), new object[] { this.GetNextIndex(), true }) as BaseDevice;

                device.Guid = guid;
                this.AddDevice(device as T);
            }

            BaseDriver driver = device.GetDriver() as BaseDriver;

            if (driver == null)
            {
                Logger.Log("PC5: Creating new CAN driver: " + can.Path, "");
                driver = new BaseCanDriver(device, can, canID);

                device.InstallDriver(driver);
            }
            else if(!(driver is BaseUsbDriver))
            {
                // A lower priority value wins. For example, a new path with priority 1 replaces a
                // current driver with priority 2, while a new path with priority 3 is ignored.
                if (can.priority < (driver as BaseCanDriver).Communication.priority)
                {
                    Logger.Log("PC5: Higher priority CAN path discovered, replacing driver: " + (driver as BaseCanDriver).Communication.Path + " -> " + can.Path, "");
                    BaseCanDriver newDriver = new BaseCanDriver(device, can, canID);

                    // The new driver is installed before the old path is uninstalled, as in the
                    // USB swap.
                    device.InstallDriver(newDriver);
                    device.UninstallDriver((driver as BaseCanDriver).Communication.Path);
                }
                else if (can.Path == (driver as BaseCanDriver).Communication.Path)
                {
                    driver.Renew();
                }
            }
        }

        #endregion

        #region IUpdatableDeviceProvider Members

        /// <summary>
        /// Either returns true or throws. If boot mode is not reached in time, a DriverException is
        /// thrown, and a CAN connection throws from TryWaitForBootDevice. The firmware is written
        /// through the boot-mode device, which can be a different object from the device passed in.
        /// </summary>
        bool IUpdatableDeviceProvider.UpdateFirmware(IDevice device, MemoryImage memoryImage, int encryptionType, ProgressDelegate progressDelegate)
        {
            bool result = false;

            BaseDevice newDevice;
            if (this.TryWaitForBootDevice(device as BaseDevice, out newDevice))
            {
                newDevice.UpdateFirmware(memoryImage, encryptionType, progressDelegate);
                result = true;                
            }
            else
            {                
                throw new DriverException("Device did not enter boot mode.");
            }
            return result;
        }
        
        #endregion

        #region IDataFileProvider Members

        /// <summary>
        /// Reads only through main USB, CAN or memory drivers. A boot driver, or no driver at all,
        /// gives null. Anything that is not a BaseDevice throws.
        /// </summary>
        DataFile IDataFileProvider.ReadDataFile(IDevice device)
        {
            if (device is BaseDevice)
            {
                BaseDriver driver = device.GetDriver() as BaseDriver;

                if (driver is BaseMainUsbDriver || driver is BaseCanDriver || driver is BaseMemDriver)
                {
                    return (device as BaseDevice).ReadDataFile(false);
                }
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
            return null;
        }

        /// <summary>
        /// The device must be one of this provider's own devices. The data file is split into FRAM
        /// blocks, flash blocks and flash sectors that are passed along as unhandled.
        /// </summary>
        void IDataFileProvider.WriteDataFile(IDevice device, DataFile dataFile, ProgressDelegate progressDelegate)
        {
            if (device is BaseDevice &&  this.devices.Contains((T)device))
            {
                List<MemoryBlock> framWrites = new List<MemoryBlock>();
                List<MemoryBlock> flashWrites = new List<MemoryBlock>();
                List<MemorySector> unhandledFlashWrites = new List<MemorySector>();

                (device as BaseDevice).PrepareForWriteDataFile(dataFile, framWrites, flashWrites, unhandledFlashWrites);

                // FRAM is written through the current driver, followed by clearing errors and
                // updating the device. Each failed step throws, which stops the flash step and the
                // caching.
                if (framWrites.Count > 0)
                {
                    (device as BaseDevice).WriteFramWrites(framWrites, progressDelegate);

                    if (!(device as BaseDevice).ClearErrors())
                        throw new Exception("Error, clear errors failed");

                    if (!(device as BaseDevice).UpdateDevice())
                        throw new Exception("Error, device update failed");
                }

                // Flash needs boot mode, so this part runs only after the FRAM steps and goes
                // through the boot-mode device.
                if (flashWrites.Count > 0)
                {
                    BaseDevice newDevice;
                    if(this.TryWaitForBootDevice(device as BaseDevice, out newDevice))
					{
                        newDevice.WriteFlashWrites(flashWrites, unhandledFlashWrites, progressDelegate);
					}
                    else
					{
                        throw new DriverException("Device did not enter boot mode.");
					}
                }

                (device as BaseDevice).CacheDataFile(dataFile);
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
        }

        #endregion

        #region IMemoryProvider Members

        /// <summary>
        /// Passes the memory layout query on to the device. Any other device type throws.
        /// </summary>
        MemoryGroup[] IMemoryProvider.GetAvailableMemory(IDevice device)
        {
            if (device is BaseDevice)
            {
                return (device as BaseDevice).GetAvailableMemory();
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
        }

        /// <summary>
        /// Reads count bytes starting at address, with progress reported through the delegate.
        /// </summary>
        byte[] IMemoryProvider.ReadMemory(IDevice device, uint address, uint count, ProgressDelegate progressDelegate)
        {
            if (device is BaseDevice)
            {
                return (device as BaseDevice).ReadMemory(address, count, progressDelegate);
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
        }

        /// <summary>
        /// Applies each write through the device itself, whichever driver is installed.
        /// </summary>
        void IMemoryProvider.WriteMemory(IDevice device, MemoryWrite[] writes, ProgressDelegate progressDelegate)
        {
            if (device is BaseDevice)
            {
                (device as BaseDevice).WriteMemory(writes, progressDelegate);
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
        }

        /// <summary>
        /// Writes the whole image through the device, unlike UpdateFirmware, which switches to boot
        /// mode first.
        /// </summary>
        void IMemoryProvider.WriteMemoryImage(IDevice device, MemoryImage image, ProgressDelegate progressDelegate)
        {
            if (device is BaseDevice)
            {
                (device as BaseDevice).WriteMemoryImage(image, progressDelegate);
            }
            else
            {
                throw new Exception("Conflicting device types");
            }
        }

        #endregion

        #region IMapProvider Members

        /// <summary>
        /// Returns a new, empty Map whatever the device is.
        /// </summary>
        DORLATIX.Maps.Map IMapProvider.ReadMap(IDevice device)
        {
            return new DORLATIX.Maps.Map();
        }

        void IMapProvider.WriteMap(IDevice device, DORLATIX.Maps.MapCollection maps)
        {
            // Uses this provider's ReadDataFile, so a device that is in boot mode or has no driver
            // hands a null data file to MapWriter.
            MapWriter.Write(maps, (this as IDataFileProvider).ReadDataFile(device), device as BaseDevice);
        }

        #endregion

        #region ISimulateProvider Members

        /// <summary>
        /// Returns PC5Provider for the listed PC5 variants and also for any board ID that is not
        /// named in the switch.
        /// </summary>
        public static Type GetProviderType(BoardID id)
        {
            Type providerType = typeof(PC5Provider);

            switch (id)
            {
                case BoardID.Unknown:
                case BoardID.PC5:
                case BoardID.ArcticCat:
                case BoardID.CDI:
                case BoardID.CDIArcticCat:
                case BoardID.ETEC:
                case BoardID.HC:
                case BoardID.CDIPolaris:
                    providerType = typeof(PC5Provider);
                    break;
                case BoardID.PC6:
                    providerType = typeof(PC6Provider);
                    break;
                case BoardID.PC5Ex:
                    providerType = typeof(PC5ExProvider);
                    break;
                case BoardID.SFM:
                    providerType = typeof(SFMProvider);
                    break;
                case BoardID.IGN:
                    providerType = typeof(IM5Provider);
                    break;
                case BoardID.MELDEVOMarine:
                    providerType = typeof(MELDEVOMarineProvider);
                    break;
                case BoardID.LorreriaFusion:
                    providerType = typeof(LorreriaFusionProvider);
                    break;
                case BoardID.DFC:
                    providerType = typeof(DFC5Provider);
                    break;
                case BoardID.DFC6:
                    providerType = typeof(DFC6Provider);
                    break;
                case BoardID.TBR:
                    providerType = typeof(TBRProvider);
                    break;
                case BoardID.DFI:
                    providerType = typeof(DFIProvider);
                    break;
                case BoardID.TAB:
                    providerType = typeof(TABProvider);
                    break;
                case BoardID.Rhinehart:
                    providerType = typeof(RPMProvider);
                    break;
                case BoardID.Freedom:
                    providerType = typeof(FPEProvider);
                    break;
                case BoardID.FuelMoto:
                    providerType = typeof(FMProvider);
                    break;
                case BoardID.FuelMoto6:
                    providerType = typeof(FM6Provider);
                    break;
                case BoardID.PCFC:
                    providerType = typeof(PCFCProvider);
                    break;
                case BoardID.PCFC6:
                    providerType = typeof(PCFC6Provider);
                    break;
                case BoardID.DFS:
                    providerType = typeof(DFSProvider);
                    break;
                case BoardID.TelnoRio:
                    providerType = typeof(PyroPakProvider);
                    break;
                case BoardID.DYNA3000:
                    providerType = typeof(Dyna3000Provider);
                    break;
                case BoardID.DYNA2000:
                    providerType = typeof(Dyna2000SEProvider);
                    break;
            }

            return providerType;
        }

        /// <summary>
        /// Returns false when the device is null or is not of type T. Otherwise it removes the
        /// device and returns true.
        /// </summary>
        public bool RemoteRemoveDevice(Device device)
        {
            T dev = device as T;

            if (dev != null)
            {
                this.RemoveDevice(dev);
                return true;
            }

            return false;
        }

        #endregion




    }
}
