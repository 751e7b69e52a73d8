/*
 * Represents one controller in a family of devices reached through USB, CAN or memory-image
 * drivers. It caches identity, boot, firmware, manufacturing and datafile reads from the installed
 * driver, and it turns memory images into FRAM and flash writes. A flash image follows a fixed
 * path: WriteMemoryImage drops blocks below 0x6000, DetermineFlashOrFramMemory splits the rest and
 * collects the touched sectors, and BufferNewFlashData rebuilds whole-sector contents. A separate
 * boot-mode device, found by WaitForBootMode, then erases and writes those sectors through
 * WriteFlashWrites and switches back to the main application. The static UpdateFirmwareRequest and
 * EncryptionType fields carry firmware-update state from the instance that starts an update to
 * that boot device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Maps;
using DORLATIX.Devices.PC5.Solutions;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.Solutions;
using DORLATIX.Maps;
using DORLATIX.Maps.PVM;
using DORLATIX.Diagnostics;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5
{
    /// <summary>
    /// Most operations cast GetDriver() to a driver type and throw DriverLoadException when the
    /// cast fails. Memory writes, erases and datafile caching are serialized on SynchRoot.
    /// </summary>
    public class BaseDevice : Device
    {
        /// <summary>
        /// Filled by ReadDeviceInfo, copied into the info built by GetInfo, and passed to the
        /// driver by SetBoardId. ReadGuid does not store into it.
        /// </summary>
        public Guid Guid { get; set; } // Device Identifier
        
        #region Constructor

        /// <summary>
        /// Passing channels as false marks the instance as a discover device. Such an instance
        /// skips the datafile read in OnConnectedChanged, and InstallDriver creates no channel
        /// provider for it.
        /// </summary>
        public BaseDevice(byte index, bool channels)
            : base(index)
        {
            this.Attached     = true;  // Always at least attached
            this.DataFile     = null;
            this.DeviceMap    = null;
            this.discoverDevice = !channels; // We don't want to read datafile information for discover.

            this.ChannelsEnabled = channels;
        }

        #endregion // Constructor
    
        #region Device Abstract Functions
        /// <summary>
        /// The data and timestamp are not used. The method only asks a main USB or CAN driver to
        /// suspend the given stream, and any exception from that call is swallowed. With any other
        /// driver type, nothing happens.
        /// </summary>
        public void HandleStreamData(StreamID streamID, byte[] data, DateTime timestamp)
        {
            IDeviceDriver driver = GetDriver();

            BaseMainUsbDriver drv = driver as BaseMainUsbDriver;
            if (drv != null)
            {
                try
                {
                    drv.SuspendStreaming(streamID);
                }
                catch
                {
                }
            }
            else
            {
                BaseCanDriver drv2 = driver as BaseCanDriver;

                if (drv2 != null)
                {
                    try
                    {
                        drv2.SuspendStreaming(streamID);
                    }
                    catch
                    {
                    }

                }

            }
        }

        /// <summary>
        /// Localizes the description produced by the base class.
        /// </summary>
        public override string GetDescription(IDevice device)
        {
            return base.GetDescription(device).Localize();
        }
        #endregion // Device Abstract Functions

        #region Driver Methods

        /// <summary>
        /// Any provider from an earlier driver is unsubscribed, disposed and cleared under
        /// ChannelProviderSync before a new one is built, so at most one provider at a time
        /// forwards channel values. The base installation runs after the lock is released.
        /// </summary>
        public void InstallDriver(IDeviceDriver driver)
        {
            lock (ChannelProviderSync)
            {
                if (this.ChannelProvider != null)
                {
                    this.ChannelProvider.onReceived -= ChannelProvider_onReceived;
                    ((ChannelValueProvider)this.ChannelProvider).Dispose();
                    this.ChannelProvider = null;
                }

                if (this.ChannelsEnabled)
                {
                    // The constructor flag is true only when the new driver is a main USB driver;
                    // CAN and other drivers get false.
                    if (driver is BaseMainUsbDriver)
                    {
                        this.ChannelProvider = new BaseMainChannelValueProvider(this, true);
                    }
                    else 
                    {
                        this.ChannelProvider = new BaseMainChannelValueProvider(this, false);
                    }
                    // Channels are refreshed before the handler is attached, so values are
                    // forwarded only once the provider has its channel list.
                    this.ChannelProvider.RefreshAvailableChannels(true);
                    this.ChannelProvider.onReceived += ChannelProvider_onReceived;
                }
                }

            // Base Driver
            base.InstallDriver(driver);
        }

        /// <summary>
        /// Re-raises provider values through onChannelReceived, unchanged. When nothing is
        /// subscribed, they are dropped.
        /// </summary>
        private void ChannelProvider_onReceived(SourceTypeID srcType, DeviceChannelID pc5Id, float value, DateTime timestamp)
        {
            if (this.onChannelReceived != null)
            {
                this.onChannelReceived(srcType, pc5Id, value, timestamp);
            }
        }
        #endregion // Driver Methods

        #region PC5 Access Methods

        /// <summary>
        /// 
        /// Returns true if address is in write area for the given memory type, otherwise false
        /// </summary>
        /// <param name="address"></param>
        /// <param name="memoryType"></param>
        /// <returns></returns>
        public static bool IsAddressValid(uint address, MemoryType memoryType)
        {

            switch (memoryType)
            {
                case MemoryType.Flash:
                    // The first address of each region is rejected. For FRAM, 0x80000000 gives
                    // false, 0x80000001 gives true, and 0x80008000 (start plus 0x8000) gives
                    // false. For flash, address 0 is rejected and 0x1FFFFF is the last accepted
                    // address. Any memory type other than these two throws.
                    return (address >= FlashStartAddress && address < (FlashStartAddress + FlashSize)) && address != FlashStartAddress;

                case MemoryType.Fram:
                    return (address >= FramStartAddress && address < (FramStartAddress + FramSize)) && address != FramStartAddress;

                default:
                    throw new NotSupportedException("Unsupported type of memory specified");
            }
        }
        #endregion // PC5 Access Methods

        /// <summary>
        /// The provider is told to drop its channels and is disposed before base disposal. The
        /// onReceived handler is not detached here, unlike in InstallDriver.
        /// </summary>
        protected override void OnDisposingManaged()
        {
            if (this.ChannelProvider != null)
            {
                ChannelProvider.RefreshAvailableChannels(false);
                ((ChannelValueProvider)ChannelProvider).Dispose();
                ChannelProvider = null;
            }

            base.OnDisposingManaged();
        }

        public BaseMainChannelValueProvider ChannelProvider { get; private set; }

        public BinarySolution SimulationSource { get; internal set; }
        /// <summary>
        /// True when the installed driver works on a memory image rather than on hardware. GetInfo
        /// skips firmware and manufacturing reads for such a driver, since it is neither a USB nor
        /// a CAN driver.
        /// </summary>
        public bool IsSimulatedMemoryImage
        {
            get
            {
                return GetDriver() is DORLATIX.Devices.PC5.Drivers.BaseMemDriver;
            }
        }


        #region GetInfo()
        /// <summary>
        /// Builds the info from base device data plus cached boot info. ReadSystemBootInfo throws
        /// DriverLoadException when the driver is not a BaseDriver, so GetInfo throws too in that
        /// case.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var info = new PC5DeviceInfo();
            base.GetDeviceInfo(info);

            var systemBootinfo = this.ReadSystemBootInfo();

            info.HardwareVersion = systemBootinfo.HardwareVersion;
            info.BootloaderVersion = systemBootinfo.BootloaderVersion;
            Drivers.BaseDriver drv = this.GetDriver() as Drivers.BaseDriver;

            // Only USB and CAN drivers have firmware and manufacturing data read. For other
            // drivers, FirmwareVersion, SerialNumber, Model and MapType keep their defaults.
            if (drv is BaseMainUsbDriver || drv is BaseCanDriver)
            {
                info.FirmwareVersion = ReadFirmwareInfo().FirmwareVersion;


                Manufacturing manufacturingConfig = new Manufacturing();
                var manufacturingBytes = this.ReadManufacturing();
                // ReadManufacturing returns cached bytes after the first call, so this parse uses
                // the same raw data every time.
                manufacturingConfig.DeserializeBinary(manufacturingBytes);


                info.SerialNumber = manufacturingConfig.SerialNumber;
                info.Model = manufacturingConfig.PartNumber;
                info.MapType = manufacturingConfig.MapType;
            }



            info.Guid = Guid;

            // Only the first active driver entry is examined, because every branch breaks. If its
            // communication name contains neither "USB" nor "CAN" (case-sensitive), Interface
            // stays unset.
            for (int i = 0; i < info.DriverInfo.Length; i++)
            {
                if (info.DriverInfo[i].Active)
                {
                    string driverCommunicationName = info.DriverInfo[i].CommunicationName;
                    if (driverCommunicationName.Contains("USB"))
                    {
                        info.Interface = "USB";
                        break;
                    }
                    else
                        if (driverCommunicationName.Contains("CAN"))
                    {
                        info.Interface = "CAN";
                        break;
                    }
                    else break;
                }
            }
            return info;
        }
        #endregion  //GetInfo()

        /// <summary>
        /// The datafile is cached when the device becomes connected through a BaseDriver, before
        /// base.OnConnectedChanged runs. Discover-mode devices skip this read.
        /// </summary>
        protected override void OnConnectedChanged()
        {
            // Cache DataFile if newly connected

            if (this.Connected && this.GetDriver() is Drivers.BaseDriver && !discoverDevice)
            {
                lock (SynchRoot)
                {
                    DataFile = DataFileReader.Read(this);
                }   
            }

            base.OnConnectedChanged();
        }

        #region Read Methods

        /// <summary>
        /// Reads the identifier from the driver on every call without storing it; ReadDeviceInfo is
        /// the call that stores it into Guid.
        /// </summary>
        public Guid ReadGuid()
        {
            Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

            if (drv != null)
            {
                return drv.ReadGuid();
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        /// <summary>
        /// Unlike ReadSystemBootInfo, this always goes to the driver and overwrites both the Guid
        /// property and the cached SystemBootInfo.
        /// </summary>
        public (Guid, SystemBootInfo) ReadDeviceInfo()
        {
            Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

            if (drv != null)
            {
                Guid = drv.ReadGuid();
                SystemBootInfo = drv.ReadSystemBootInfo();
                return (Guid, SystemBootInfo);
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        /// <summary>
        /// The first successful read is cached in manufacturingData, and later calls return that
        /// same array without contacting the driver. A null cache triggers a read, so a driver that
        /// returns null is asked again on the next call.
        /// </summary>
        public byte[] ReadManufacturing()
        {
            if (manufacturingData == null)
            {
                Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

                if (drv != null)
                {
                    manufacturingData = drv.ReadManufacturing();
                    return manufacturingData;
                }
                else
                    throw new DriverLoadException("Missing device driver");

            }
            else
                return manufacturingData;
        }

        /// <summary>
        /// Same caching pattern as ReadManufacturing: the driver is read only while defaultAddress
        /// is null.
        /// </summary>
        public byte[] ReadDefaultAddress()
        {
            if (defaultAddress == null)
            {
                Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

                if (drv != null)
                {
                    defaultAddress = drv.ReadDefaultAddress();
                }
                else
                    throw new DriverLoadException("Missing device driver");

            }

            return defaultAddress;
        }

        /// <summary>
        /// Returns the cached boot info once it is set, either here or by ReadDeviceInfo.
        /// </summary>
        public SystemBootInfo ReadSystemBootInfo()
        {
            if (SystemBootInfo == null)
            {
                Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

                if (drv != null)
                {
                    SystemBootInfo = drv.ReadSystemBootInfo();
                }
                else
                    throw new DriverLoadException("Missing device driver");

            }

            return SystemBootInfo;
        }

        /// <summary>
        /// Only a main USB driver supports this; other BaseDriver types throw
        /// NotSupportedException. The device is removed from DeviceService after the call whatever
        /// result the driver returns.
        /// </summary>
        public bool SetBoardId(byte id)
        {
            Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

            if (drv != null)
            {
                BaseMainUsbDriver boardIdDrv = drv as BaseMainUsbDriver;
                if (boardIdDrv != null)
                {
                    bool result = boardIdDrv.SetBoardId(Guid, id);

                    // Remove the device from the device list so its connection gets renewed.
                    DeviceService.RemoveDevice(this);

                    return result;
                }
                else
                    throw new NotSupportedException();
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

     

        private FirmwareInfo FirmwareInfo;
        /// <summary>
        /// Cached after the first successful read, like the manufacturing data.
        /// </summary>
        public FirmwareInfo ReadFirmwareInfo()
        {
            if (this.FirmwareInfo == null)
            {
                Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

                if (drv != null)
                {
                    this.FirmwareInfo = drv.ReadFirmwareInfo();
                }
                else
                    throw new DriverLoadException("Missing device driver");
            }

            return this.FirmwareInfo;
        }

        #region System Info

        /// <summary>
        /// Cleared by ReadDataFile whenever the datafile is reread, so the next GetSystemInfo call
        /// extracts it again from the fresh file.
        /// </summary>
        SystemInfo SystemInfo { get; set; }

        /// <summary>
        /// Returns the system config stored on the device.
        /// 
        /// Note the datafile will need to be updated if the user
        /// has made any changes to other configurations already on the device.
        /// Otherwise those changes will be ignored when it is time to write. 
        /// </summary>
        /// <returns></returns>
        public SystemInfo GetSystemInfo()
        {
            // Built lazily from a clone of the cached datafile. Returns null when no datafile can
            // be read or when it holds no SystemInfo configuration.
            if (this.SystemInfo == null)
            {
                DataFile dataFile = ReadDataFile();

                if (dataFile != null)
                {
                    this.SystemInfo = dataFile.GetConfigurationByType(typeof(DORLATIX.Devices.PC5.Configs.SystemInfo)) as DORLATIX.Devices.PC5.Configs.SystemInfo;
                }
            }

            return this.SystemInfo;
        }
        #endregion // System Info

        #region Memory Management

        #region Addresses
        /// <summary>
        /// Start address of flash
        /// </summary>
        public const uint FlashStartAddress = 0x00000000;

        /// <summary>
        /// Ram File System (RFS) on FRAM
        /// </summary>
        public const uint FramStartAddress = 0x80000000;

        #endregion // Addresses

        /// <summary>
        /// Size of flash starting at address 0
        /// </summary>
        public const uint FlashSize = 0x00200000;

        /// <summary>
        /// Size of Ram File System (RFS)
        /// </summary>
        public const uint FramSize = 0x00008000;

        /// <summary>
        /// Builds new group and sector objects on every call; GetFlashSector and
        /// GetFlashSectorNumber depend on the order of the flash list. Flash has 27 sectors
        /// covering 0x00000 to 0x7CFFF.
        /// </summary>
        public MemoryGroup[] GetAvailableMemory()
        {
            MemoryGroup flashMemMap = new MemoryGroup("Flash");

            // The first six 4 KiB sectors, 0x0000 to 0x5FFF, are marked with no access. This is
            // the same range that ReadOnlyFlash strips from images before writing.
            flashMemMap.Sectors.Add(new MemorySector(0x00000000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00001000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00002000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00003000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00004000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00005000, 0x00001000, MemorySectorAccess.None));
            flashMemMap.Sectors.Add(new MemorySector(0x00006000, 0x00001000));
            flashMemMap.Sectors.Add(new MemorySector(0x00007000, 0x00001000));
            // From here the sector size changes from 0x1000 to 0x8000. The following start
            // addresses step by 0x8000.
            flashMemMap.Sectors.Add(new MemorySector(0x00008000, 0x00008000));
            flashMemMap.Sectors.Add(new MemorySector(0x00010000, 0x00008000));
            flashMemMap.Sectors.Add(new MemorySector(0x00018000, 0x00008000));
            flashMemMap.Sectors.Add(new MemorySector(0x00020000, 0x00008000));
            // Sectors from 0x28000 to 0x77FFF are ReadWrite. For these, BufferNewFlashData writes
            // only new block data and does not read the old contents back.
            flashMemMap.Sectors.Add(new MemorySector(0x00028000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00030000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00038000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00040000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00048000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00050000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00058000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00060000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00068000, 0x00008000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00070000, 0x00008000, MemorySectorAccess.ReadWrite));
            // The last five sectors, 0x78000 to 0x7CFFF, return to the 4 KiB size and stay
            // ReadWrite.
            flashMemMap.Sectors.Add(new MemorySector(0x00078000, 0x00001000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x00079000, 0x00001000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x0007A000, 0x00001000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x0007B000, 0x00001000, MemorySectorAccess.ReadWrite));
            flashMemMap.Sectors.Add(new MemorySector(0x0007C000, 0x00001000, MemorySectorAccess.ReadWrite));


            #region FRAM Memory Map
            MemoryGroup framMemMap = new MemoryGroup("Fram");

            // FRAM is a single sector of FramSize bytes at FramStartAddress.
            framMemMap.Sectors.Add(new MemorySector(FramStartAddress + 0 * FramSize, FramSize));

            #endregion FRAM Memory Map


            MemoryGroup[] allMemoryGroups = new MemoryGroup[] { flashMemMap, framMemMap };

            return allMemoryGroups;
        }

        /// <summary>
        /// Return Flash Sector based off the address specified
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public MemorySector GetFlashSector(uint address)
        {

            // Searches only the group named "Flash" and returns the first sector containing the
            // address. Addresses from 0x7D000 up to the end of FlashSize are inside
            // IsFlashAddress's range but match no sector here, so the result is null.
            MemoryGroup[] flashSectorsArrays = GetAvailableMemory();
            foreach (MemoryGroup flashSectorArr in flashSectorsArrays)
            {
                if (flashSectorArr.Name == "Flash")
                {
                    foreach (MemorySector flashSector in flashSectorArr.Sectors)
                    {
                        // EndAddress is compared inclusively here. The first match wins.
                        if (address >= flashSector.Address && address <= flashSector.EndAddress)
                        {
                            return flashSector;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the flash sector number by address
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public int GetFlashSectorNumber(uint address)
        {
            MemoryGroup[] flashSectorsArrays = GetAvailableMemory();
            foreach (MemoryGroup flashSectorArr in flashSectorsArrays)
            {
                if (flashSectorArr.Name == "Flash")
                {
                    // The number is the sector's index in the flash list from GetAvailableMemory.
                    // For example, 0x5800 gives 5, 0x8000 gives 8, 0x28000 gives 12 and 0x7C000
                    // gives 26.
                    int sectorNum = 0;

                    foreach (MemorySector flashSector in flashSectorArr.Sectors)
                    {
                        if (address >= flashSector.Address && address <= flashSector.EndAddress)
                        {
                            return sectorNum;
                        }

                        sectorNum++;
                    }
                }
            }

            // An address in no sector also yields 0, the same number as the first sector.
            return 0;
        }

        /// <summary>
        /// Determine if memory resides within flash memory address range
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool IsFlashAddress(uint address)
        {
            // Checks only the flash window 0x00000000 to 0x001FFFFF, not the 27-sector map. FRAM
            // addresses fail here because 0x80000000 is far above FlashSize.
            if (address >= PC5.BaseDevice.FlashStartAddress && address < (PC5.BaseDevice.FlashStartAddress + PC5.BaseDevice.FlashSize))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Store all memory blocks in an array that need to be written to flash
        /// </summary>
        /// <param name="memoryImage"></param>
        /// <param name="blocksFram"></param>
        /// <param name="blocksFlash"></param>
        public void SetupWriteMemory(MemoryImage memoryImage, List<MemoryBlock> blocksFram, List<MemoryBlock> blocksFlash, List<MemorySector> sectors)
        {
            // Runs the same planning as WriteMemoryImage but writes nothing, filling the caller's
            // lists instead. Unlike WriteMemoryImage, it does not remove blocks below 0x6000
            // first. BufferNewFlashData reads existing sector contents from the device, so a
            // driver must still be installed.
            List<MemoryBlock> flashMemory = new List<MemoryBlock>();

            DetermineFlashOrFramMemory(memoryImage, blocksFram, flashMemory, sectors);
            if (flashMemory.Count > 0)
            {
                BufferNewFlashData(sectors, flashMemory, blocksFlash);
            }
        }

        /// <summary>
        /// Write memory to a device to flash or fram
        /// </summary>
        /// <param name="memoryImage"></param>
        /// <param name="progressDelegate"></param>
        public void WriteMemoryImage(MemoryImage memoryImage, ProgressDelegate progressDelegate)
        {
            // The whole sequence holds SynchRoot, so other writes, erases and datafile reads on
            // this instance wait until the flash write has finished.
            lock(SynchRoot)
            {
                List<MemoryBlock> blocksFram = new List<MemoryBlock>();
                List<MemoryBlock> blocksFlash = new List<MemoryBlock>();
                List<MemorySector> sectors = new List<MemorySector>();
                // Unused blocksFlash and flashMemory stay empty when the image has no flash
                // blocks, so the later steps are skipped.
                List<MemoryBlock> flashMemory = new List<MemoryBlock>();

                // The caller's image is modified: every block starting below 0x6000 is removed
                // before anything is split or written.
                memoryImage.Blocks.RemoveAll(ReadOnlyFlash);
                DetermineFlashOrFramMemory(memoryImage, blocksFram, flashMemory, sectors);
                // FRAM blocks are written first. Then errors are cleared and the device is
                // updated; either call returning false aborts with an exception before any flash
                // work starts.
                if (blocksFram.Count > 0)
                {
                    WriteFramWrites(blocksFram, progressDelegate);
                    if (!ClearErrors())
                        throw new Exception("Error, clear errors failed");
                    if (!UpdateDevice())
                        throw new Exception("Error, device update failed");

                }

                if (flashMemory.Count > 0)
                {
                    BufferNewFlashData(sectors, flashMemory, blocksFlash);
                }

                // If we have any writes, move to a boot mode (if needed), perform the writes and exit to main mode.
                if (blocksFlash.Count > 0)
                {
                    BaseDevice bootDevice;

                    // Flash writes need the device in boot mode, which is a different device
                    // instance found through the provider that owns this device.
                    IDeviceProvider provider = DeviceService.getAssociatedProvider(this);

                    // On failure the method throws, and blocksFlash is discarded without any
                    // erase.
                    if (WaitForBootMode(provider, out bootDevice))
                    {
                        DORLATIX.Diagnostics.Logger.Info("Boot mode entered.");

                        // The erase and write run on the boot-mode instance, not on this one. The
                        // static firmware flags set by UpdateFirmware are therefore what links the
                        // two instances.
                        bootDevice.WriteFlashWrites(blocksFlash, sectors, progressDelegate);

                    }
                    else
                        throw new DriverException("Device did not enter boot mode.");
                }
            }
        }

        /// <summary>
        /// Waits for the provider to find the boot mode device and returns it through bootDevice.
        /// Returns false if the boot device could not be found.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        private bool WaitForBootMode(IDeviceProvider provider, out BaseDevice bootDevice)
        {
            // Picks the provider's device type from the first board ID it reports and waits,
            // through that provider, for the boot device matching this device.
            Logger.Info("Waiting for boot mode.");

            // The provider is only known here as IDeviceProvider, so its BoardIDs property is
            // found by name through reflection on the runtime type.
            object val = provider.GetType().GetProperties().FirstOrDefault(prop => prop.Name.Equals("BoardIDs")).GetValue(provider, null);
                // A value that is not a BoardID array leads to the DriverException in the else
                // branch below.
                if (val is BoardID[])
            switch (((BoardID[])val).First())
            {
                // Only the first board ID decides the cast. These seven IDs all use the PC5Device
                // provider; each later ID maps to its own device type.
                case BoardID.PC5:
                case BoardID.ArcticCat:
                case BoardID.CDI:
                case BoardID.CDIArcticCat:
                case BoardID.ETEC:
                case BoardID.HC:
                case BoardID.CDIPolaris:
                {
                    return (provider as BaseProvider<PC5Device>).TryWaitForBootDevice(this, out bootDevice);
                }

                    case BoardID.PC6:
                {
                    return (provider as BaseProvider<PC6Device>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.PC5Ex:
                {
                    return (provider as BaseProvider<PC5ExDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.IGN:
                {
                    return (provider as BaseProvider<IM5Device>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.SFM:
                {
                    return (provider as BaseProvider<SFMDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.DFS:
                {
                    return (provider as BaseProvider<DFSDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.DYNA2000:
                {
                    return (provider as BaseProvider<Dyna2KDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.DYNA3000:
                {
                    return (provider as BaseProvider<Dyna3KDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.LorreriaFusion:
                {
                    return (provider as BaseProvider<LorreriaFusionDevice>).TryWaitForBootDevice(this, out bootDevice);
                }


                case BoardID.DFI:
                {
                    return (provider as BaseProvider<DFIDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.DFC:
                {
                    return (provider as BaseProvider<DFC5Device>).TryWaitForBootDevice(this, out bootDevice);
                }

                    case BoardID.DFC6:
                    {
                        return (provider as BaseProvider<DFC6Device>).TryWaitForBootDevice(this, out bootDevice);
                    }

                case BoardID.TBR:
                {
                    return (provider as BaseProvider<TBRDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.PCFC:
                {
                    return (provider as BaseProvider<PCFCDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                    case BoardID.PCFC6:
                    {
                        return (provider as BaseProvider<PCFC6Device>).TryWaitForBootDevice(this, out bootDevice);
                    }

                case BoardID.FuelMoto:
                {
                    return (provider as BaseProvider<FMDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                    case BoardID.FuelMoto6:
                    {
                        return (provider as BaseProvider<FM6Device>).TryWaitForBootDevice(this, out bootDevice);
                    }

                case BoardID.Freedom:
                {
                    return (provider as BaseProvider<FPEDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.Rhinehart:
                {
                    return (provider as BaseProvider<RPMDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.TAB:
                {
                    return (provider as BaseProvider<TABDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                case BoardID.TelnoRio:
                {
                    return (provider as BaseProvider<TelnorioPyroPakDevice>).TryWaitForBootDevice(this, out bootDevice);
                }

                    case BoardID.MELDEVOMarine:
                    {
                        return (provider as BaseProvider<MELDEVOMarineDevice>).TryWaitForBootDevice(this, out bootDevice);
                    }
                        case BoardID.MELDEVOMarineSFM:
                        {
                            return (provider as BaseProvider<MELDEVOMarineSFMDevice>).TryWaitForBootDevice(this, out bootDevice);
                        }

                    case BoardID.MELDEVOMarineIGN:
                        {
                            return (provider as BaseProvider<MELDEVOMarineIGNDevice>).TryWaitForBootDevice(this, out bootDevice);
                        }
                        // An ID with no case returns false with a null boot device, so
                        // WriteMemoryImage reports that boot mode was not entered.
                        default:
                    bootDevice = null;
                    return false;
            }

            else
                throw new DriverException("Board ID not found");
        }

        /// <summary>
        /// Determine if FLASH memory is readonly(note that this will exclude the common header)
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        private static bool ReadOnlyFlash(MemoryBlock block)
        {
            // Used with RemoveAll in WriteMemoryImage. A block starting at 0x5FFF is removed even
            // if it runs past 0x6000, while a block starting at 0x6000 is kept.
            return block.Address < 0x6000;
        }

        /// <summary>
        /// Determines if the block memory is writing to flash or fram
        /// </summary>
        /// <param name="memoryImage"></param>
        /// <param name="blocks"></param>
        /// <param name="blocksFlash"></param>
        public void DetermineFlashOrFramMemory(MemoryImage memoryImage, List<MemoryBlock> blocksFram, List<MemoryBlock> flashMemory, List<MemorySector> sectors)
        {
            // Sorts each block by its start address only. A flash block's sectors are added to the
            // shared sectors list without duplicates, and the block goes to flashMemory. Every
            // other block, including addresses outside the FRAM range, goes to blocksFram. The
            // lists are appended to, not cleared.
            int arrayLength = memoryImage.Blocks.Count;
            int didIBlockDataChange;
            int didIHaveAllTheSectors;
            for (int i = 0; i < arrayLength; i++)
            {
                if (IsFlashAddress(memoryImage.Blocks[i].Address))
                {
                    didIBlockDataChange = 0;
                    didIHaveAllTheSectors = 1;
                    uint memStartAddress = memoryImage.Blocks[i].Address;
                    // This loop walks sector by sector from the block start until the block end is
                    // covered. It adds each sector not yet in the list, so sectors shared by
                    // several blocks are erased once. Sectors already listed are passed over and
                    // the walk goes on to the next sector.
                    while (didIHaveAllTheSectors == 1)
                    {
                        // For a block starting at 0x7800 this is the 4 KiB sector at 0x7000. The
                        // next step starts at 0x7000 + 0x1000 = 0x8000, which lands in the 32 KiB
                        // sector at 0x8000.
                        MemorySector tmpsector = this.GetFlashSector(memStartAddress);
                        foreach (MemorySector sectorToErase in sectors)
                        {
                            if (sectorToErase.Address == tmpsector.Address)
                            {
                                didIBlockDataChange = 1;
                                break;
                            }
                        }
                        if (didIBlockDataChange == 0)
                        {
                            sectors.Add(tmpsector);
                        }
                        // Each step moves to the start of the next sector, so a block that begins
                        // partway into a sector still reaches every sector it covers.
                        if (tmpsector.EndAddress >= memoryImage.Blocks[i].EndAddress)
                        {
                            didIHaveAllTheSectors = 0;
                        }
                        else
                            memStartAddress = tmpsector.Address + tmpsector.Size;
                        // The duplicate flag is reset each round, so only the current sector's
                        // membership decides whether it is added.
                        didIBlockDataChange = 0;
                    }
                    // The block is added once, whole, however many sectors it spans.
                    // BufferNewFlashData later cuts it per sector.
                    flashMemory.Add(memoryImage.Blocks[i]);
                }
                else
                {
                    blocksFram.Add(memoryImage.Blocks[i]);
                }
            }
        }

        /// <summary>
        /// Determine if old data is still valid for sectors in flash before erasing, else reinsert data in those sectors
        /// </summary>
        /// <param name="sectors"></param>
        /// <param name="flashMemory"></param>
        /// <param name="blocksFlash"></param>
        public void BufferNewFlashData(List<MemorySector> sectors, List<MemoryBlock> flashMemory, List<MemoryBlock> blocksFlash)
        {
            // Produces at most one write per sector in the order the sectors were collected.
            // Non-ReadWrite sectors are written whole, so erasing them does not lose bytes outside
            // the new blocks.
            foreach (MemorySector sectorToErase in sectors)
            {
                MemoryBlock sb = new MemoryBlock();
                sb.Address = sectorToErase.Address;
                if (sectorToErase.Access != MemorySectorAccess.ReadWrite)
                {
                    // The old contents are read from the driver installed now, before any switch
                    // to boot mode. For a 0x8000-byte sector this is one 32 KiB read.
                    byte[] sectorData = ReadMemory(sectorToErase.Address, sectorToErase.Size, null);
                    sb.Data = sectorData;

                    for (int j = 0; j < flashMemory.Count; j++)
                    {
                        // Overlap test for the half-open ranges of block and sector. A block at
                        // 0x6800 with 0x100 bytes overlaps the sector at 0x6000 of size 0x1000,
                        // because 0x6800 < 0x7000 and 0x6900 > 0x6000.
                        if (flashMemory[j].Address < sectorToErase.Address + sectorToErase.Size && flashMemory[j].Address + (uint)flashMemory[j].Data.Length > sectorToErase.Address)
                        {
                            // Only the part of the block that lies inside this sector is copied.
                            uint start = Math.Max(flashMemory[j].Address, sectorToErase.Address);
                            uint end = Math.Min(flashMemory[j].Address + (uint)flashMemory[j].Data.Length, sectorToErase.Address + sectorToErase.Size);
                            // Continuing that example, start is 0x6800 and end is 0x6900. The
                            // 0x100 bytes from block offset 0 overwrite sector offset 0x800. Later
                            // blocks in the list overwrite earlier ones where they overlap.
                            Array.Copy(flashMemory[j].Data, start - flashMemory[j].Address, sectorData, start - sectorToErase.Address, end - start);
                        }
                    }
                }
                else
                {
                    // For ReadWrite sectors, only the part of the last block overlapping the sector
                    // is kept, at its own address. No old contents are read back.
                    for (int j = 0; j < flashMemory.Count; j++)
                    {
                        if (flashMemory[j].Address < sectorToErase.Address + sectorToErase.Size && flashMemory[j].Address + (uint)flashMemory[j].Data.Length > sectorToErase.Address)
                        {
                            uint start = Math.Max(flashMemory[j].Address, sectorToErase.Address);
                            uint end = Math.Min(flashMemory[j].Address + (uint)flashMemory[j].Data.Length, sectorToErase.Address + sectorToErase.Size);
                            // Each matching block replaces the previous address and data. A
                            // ReadWrite sector touched by two blocks ends up holding just the
                            // later block's slice.
                            sb.Address = start;
                            sb.Data = new byte[end - start];
                            Array.Copy(flashMemory[j].Data, start - flashMemory[j].Address, sb.Data, 0, end - start);
                        }
                    }
                }
                // A ReadWrite sector with no block overlapping it leaves Data as whatever
                // MemoryBlock initially holds, and is skipped.
                if (sb.Data != null && sb.Data.Length != 0)
                {
                    // One entry per sector that has data, with no merging across sectors.
                    blocksFlash.Add(sb);
                }
            }

            return;
        }

        /// <summary>
        /// Writes data into the blocks to write to fram
        /// </summary>
        /// <param name="blocksFram"></param>
        /// <param name="progressDelegate" ></param>
        public void WriteFramWrites(List<MemoryBlock> blocksFram, ProgressDelegate progressDelegate)
        {
            // Copies each block's address and data array into a MemoryWrite and sends all of them
            // in one WriteMemory call. WriteMemory takes the same lock again, which a C# lock
            // allows on the same thread.
            lock(SynchRoot)
            {
            MemoryWrite[] framWrites = new MemoryWrite[blocksFram.Count];
            for (int i = 0; i < blocksFram.Count; i++)
            {
                MemoryWrite mw = new MemoryWrite();
                mw.Address = blocksFram[i].Address;
                mw.Data = blocksFram[i].Data;
                framWrites[i] = mw;
            }

            WriteMemory(framWrites, progressDelegate);
            }
        }

        /// <summary>
        /// Writes buffered data into the blocks to write to flash
        /// Erases flash before writing
        /// </summary>
        /// <param name="blocksFlash"></param>
        /// <param name="progressDelegate" ></param>
        public void WriteFlashWrites(List<MemoryBlock> blocksFlash, List<MemorySector> sectors, ProgressDelegate progressDelegate)
        {
            // Intended for the boot-mode instance. It erases every listed sector through the boot
            // driver, optionally resets the hash, writes the buffered blocks and then requests the
            // main application.
            lock(SynchRoot)
            {
            MemoryWrite[] flashWrites = new MemoryWrite[blocksFlash.Count];
            for (int i = 0; i < blocksFlash.Count; i++)
            {
                MemoryWrite mw = new MemoryWrite();
                mw.Address = blocksFlash[i].Address;
                mw.Data = blocksFlash[i].Data;
                flashWrites[i] = mw;
            }

            bool success = true;
            int progress = 0;
            // Once an erase returns false, later sectors are no longer erased, and the write and
            // hash steps are skipped.
            for (int i = 0; i < sectors.Count; i++)
            {
                if (success)
                {
                    if (progressDelegate != null)
                    {
                        // Progress is the share of sectors already erased. With 4 sectors the
                        // reports are 0, 25, 50 and 75; 100 is never reported during erase.
                        progress = (int)(((double)i / (double)sectors.Count) * 100);
                        progressDelegate(progress, "Erasing Flash".Localize());
                    }
                    success = this.EraseMemory(sectors[i]);
                }
            }
                
            if (success)
            {
                // The hash reset happens only during a firmware update and only when
                // EncryptionType is not 2. A false result stops the write.
                if (UpdateFirmwareRequest && EncryptionType != 2)
                {
                    success = (this.GetDriver() as Drivers.BaseDriver).ResetHashCode(EncryptionType);
                }

                if (success)
                    WriteMemory(flashWrites, progressDelegate);
            }

            if (success)
            {
                if (progressDelegate != null)
                    progressDelegate(0, "Requesting Main Mode".Localize());

                // A switch back to the main application is requested only after every erase and
                // write has succeeded; on failure a DriverException is thrown.
                this.ChangeInterface("Main");
            }
            else
                throw new DriverException("Flash erase or write failed.");
            }
        }

        /// <summary>
        /// The count is cast to int for the driver, so values above int.MaxValue wrap to negative.
        /// </summary>
        public byte[] ReadMemory(uint address, uint count, ProgressDelegate progressDelegate = null)
        {
            Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

            if (drv != null)
            {
                return drv.ReadMemory(address, (int)count, progressDelegate);
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        public List<byte[]> ReadMemory(List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
        {
            Drivers.BaseDriver drv = GetDriver() as Drivers.BaseDriver;

            if (drv != null)
            {
                return drv.ReadMemory(addresses, counts, progressDelegate);
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        /// <summary>
        /// Convenience wrapper for one write with no progress reporting. A negative address wraps
        /// when cast to uint.
        /// </summary>
        public void WriteMemory(byte[] data, int address)
        {
            MemoryWrite mw = new MemoryWrite((uint)address, data);
            WriteMemory(new[] { mw }, null);
        }

        /// <summary>
        /// UpdateFirmwareRequest is passed with every write, so the driver sees whether a firmware
        /// update is running, including writes made on the boot instance.
        /// </summary>
        public void WriteMemory(MemoryWrite[] writes, ProgressDelegate progressDelegate)
        {
            lock(SynchRoot)
            {
                BaseDriver drv = GetDriver() as BaseDriver;

                if (drv != null)
                {
                    drv.WriteMemory(writes, UpdateFirmwareRequest, progressDelegate);
                }
                else
                    throw new DriverLoadException("Missing device driver");
            }
        }

        /// <summary>
        /// Works only with a boot USB driver; in main mode this throws DriverLoadException. The
        /// driver receives the sector's index, not its address.
        /// </summary>
        public bool EraseMemory(MemorySector sector)
        {
            lock(SynchRoot)
            {
            BaseBootUsbDriver drv = GetDriver() as BaseBootUsbDriver;

            if (drv != null)
            {
                // The index comes from the current flash map, so the sector at 0x28000 is erased
                // as sector 12.
                int sectorNumber = GetFlashSectorNumber(sector.Address);
                return drv.EraseFlashSector(sectorNumber);
            }
            else
                throw new DriverLoadException("Missing device driver");
            }
        }

        /// <summary>
        /// EnteredEditMode is raised only when the driver reports success.
        /// </summary>
        public bool EnterEditMode()
        {
            BaseDriver drv = GetDriver() as BaseDriver;

            if (drv != null)
            {
                bool results = drv.EnterEditMode();
                if (results)
                {
                    // The handler is copied to a local first, so an unsubscribe between the null
                    // check and the call cannot cause a null invocation.
                    var editModeEntered = this.EnteredEditMode;
                    if (editModeEntered != null)
                        editModeEntered(this, EventArgs.Empty);
                }
                return results;
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        public event EventHandler EnteredEditMode;
        /// <summary>
        /// Mirrors EnterEditMode: ExitedEditMode is raised only on success.
        /// </summary>
        public bool ExitEditMode()
        {
            BaseDriver drv = GetDriver() as BaseDriver;

            if (drv != null)
            {
                bool results = drv.ExitEditMode();
                if (results)
                {
                    var exitedEditMode = this.ExitedEditMode;
                    if (exitedEditMode != null)
                        exitedEditMode(this, EventArgs.Empty);
                }
                return results;
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        public event EventHandler ExitedEditMode;

        /// <summary>
        /// WriteMemoryImage calls this after the FRAM writes and treats false as a failure.
        /// </summary>
        public bool UpdateDevice()
        {
            BaseDriver drv = GetDriver() as BaseDriver;

            if (drv != null)
            {
                return drv.UpdateDevice();
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        /// <summary>
        /// Called before UpdateDevice in WriteMemoryImage; false aborts the write with an
        /// exception.
        /// </summary>
        public bool ClearErrors()
        {
            BaseDriver drv = GetDriver() as BaseDriver;

            if (drv != null)
            {
                return drv.ClearErrors();
            }
            else
                throw new DriverLoadException("Missing device driver");
        }

        /// <summary>
        /// Returns the raw error buffer that GetDeviceActiveErrors decodes.
        /// </summary>
        public byte[] GetActiveErrorList()
        {
            BaseDriver drv = GetDriver() as BaseDriver;

            if (drv == null)
                throw new DriverLoadException("Missing device driver");

            return drv.GetActiveErrorList();
        }
        #endregion

        #region Write Configurations

        /// <summary>
        /// Cached datafile, contains all configurations
        /// </summary>
        private DataFile DataFile;

        /// <summary>
        /// Returns a cloned datafile.
        /// Errors and other settings will not be updated if the device has changed. 
        /// </summary>
        /// <param name="forceUpdate">Will read the datafile from the devce if true, otherwise will only read if a datafile has not been read yet.</param>
        /// <returns></returns>
        public DataFile ReadDataFile(bool forceUpdate = false)
        {
            // A forced reread replaces the cache and clears SystemInfo, so both reflect what the
            // device holds now.
            lock(SynchRoot)
            {
                // Forcefully reread the datafile on demand. This can happen after only updating some section of the datafile.
                if (this.DataFile == null || forceUpdate)
                {
                    DataFile = DataFileReader.Read(this);
                    this.SystemInfo = null; // Clear the system info too in case something else was written to the datafile by some other operation.
                }
            }

            // Callers always get a clone, so changes they make do not alter the cached datafile.
            return this.DataFile != null ? this.DataFile.Clone() as DataFile : null;
        }

        /// <summary>
        /// Prepares the memory writes needed to write the given datafile.
        /// </summary>
        /// <param name="newDataFile"></param>
        /// <param name="blocksFram"></param>
        /// <param name="blocksFlash"></param>
        /// <param name="sectors"></param>
        public void PrepareForWriteDataFile(DataFile newDataFile, List<MemoryBlock> blocksFram, List<MemoryBlock> blocksFlash, List<MemorySector> sectors)
        {
            // Hands DataFileWriter both the cached datafile, uncloned, and the new one, and lets
            // it fill the caller's FRAM, flash and sector lists. Nothing is written to the device
            // here.
            DataFileWriter.Write(this, this.DataFile, newDataFile, blocksFram, blocksFlash, sectors);
        }

        #endregion

        #region Maps
        /// <summary>
        /// Reads the device map, puts it into a fresh PVM map in place of the entry with the same
        /// device type, and converts the result into a map collection.
        /// </summary>
        public MapCollection ReadMap()
        {
            // Create new pvm map.
            var pvmMap = new PVMMap();

            // Read the device map.
            this.DeviceMap = this.ReadDeviceMap();

            // Replace the existing pvm map's device map with the version that was read.
            pvmMap.Devices[pvmMap.Devices.IndexOf(pvmMap.Devices.Find(p => p.Type == this.DeviceMap.Type))] = this.DeviceMap;

            // Export maps from pvm.
            return PVMImporter.Import(pvmMap);
        }

        /// <summary>
        /// Picks the map type from this device's type ID, reads the map from a clone of the cached
        /// datafile and stores it. The C3 PC5 list wins over the DFC5 list, and both win over the
        /// switch. Types in none of them keep PVMDeviceType.PVM.
        /// </summary>
        internal PVMDevice ReadDeviceMap()
        {
            PVMDeviceType proDevType = PVMDeviceType.PVM;

            // If C3High then PC5_G else PC5
            bool bIsC3HDevices = false;

            // The same type ID is used for both list searches and for the switch below.
            SourceTypeID srcType = (SourceTypeID)this.GetTypeID();
            foreach (SourceTypeID c3HDeviceType in C3Devices.GetAssociatedPC5TypeDevices())
            {
                if (srcType == (SourceTypeID)(c3HDeviceType))
                {
                    proDevType = PVMDeviceType.PC5_G;
                    bIsC3HDevices = true;
                    break;
                }
            }

            // If DFC5 then PC5_P else PC5
            if (bIsC3HDevices == false)
            {
                foreach (SourceTypeID c3HDevicesConvertedToDfc5 in C3Devices.GetAssociatedDFC5TypeDevices())
                {
                    if (srcType == (SourceTypeID)(c3HDevicesConvertedToDfc5))
                    {
                        proDevType = PVMDeviceType.PC5_P;
                        bIsC3HDevices = true;
                        break;
                    }
                }
            }

            // If Voyager/Sailor then PC5_VS else PC5
            if (bIsC3HDevices == false)
            {
                // Voyager and MT map to PC5_VS; SnowMobile and Freedom map to PC5_VSB.
                switch ((SourceTypeID)(this.GetTypeID()))
                {
                    case SourceTypeID.Voyager:
                    case SourceTypeID.MT:
                        {
                            proDevType = PVMDeviceType.PC5_VS;
                            break;
                        }
                    case SourceTypeID.SnowMobile:
                    case SourceTypeID.Freedom:
                        {
                            proDevType = PVMDeviceType.PC5_VSB;
                            break;
                        }
                }
            }

            // Setting DeviceMap raises CachedMapUpdated. ReadMap then sets it again to the
            // returned clone, so one ReadMap call raises the event twice.
            this.DeviceMap = MapReader.GetDeviceMap(this.ReadDataFile(), this, proDevType);
            // The caller gets a clone, so edits to the returned map do not reach the cached one.
            return this.DeviceMap.Clone() as PVMDevice;
        }
        #endregion

        /// <summary>
        /// Builds user configurations from a clone of the cached datafile, passing null for both
        /// optional inputs.
        /// </summary>
        public List<IUserConfiguration> AssembleUserConfigs()
        {
            return UserConfigAssembler.AssembleFromDataFile(ReadDataFile(), null, null);
        }

        /// <summary>
        /// Pure pass-through to the deassembler; no device state is read or changed.
        /// </summary>
        public DataFile DeassembleUserConfigs(List<IUserConfiguration> userConfigs, DataFile dataFile, DataFile pc5DataFile)
        {
            return UserConfigDeassamble.DeassembleToDatafile(userConfigs, dataFile, pc5DataFile);
        }

        /// <summary>
        /// Reads the map and the configurations, which may read the datafile from the device if it
        /// is not cached yet.
        /// </summary>
        public Solution ReadSolution()
        {
            return new Solution(this.ID)
            {
                DeviceName = base.Name,
                Maps = this.ReadMap(),
                Configurations = this.AssembleUserConfigs(),
            };
        }

        /// <summary>
        /// To be called by the file transfer device after the datafile has been written on the transfer devices behalf.
        /// </summary>
        /// <param name="newDataFile"></param>
        public void CacheDataFile(DataFile newDataFile)
        {
            // Stores a clone, not the caller's instance, as the new baseline for later reads and
            // for PrepareForWriteDataFile. SystemInfo is not cleared here.
            this.DataFile = newDataFile.Clone() as DataFile;
        }

        #endregion // Memory Management

        #region UI Methods

        /// <summary>
        /// Handle Drivers
        /// </summary>
        /// <param name="name"></param>
        public void ChangeInterface(string name)
        {
            // Only USB drivers can switch applications. Any other driver, or a name other than
            // "Boot" or "Main", does nothing.
            BaseUsbDriver drv = GetDriver() as BaseUsbDriver;

            switch (name)
            {
                case "Boot":
                    if (drv != null)
                    {
                        drv.RunBootApplication(); // Attempt to enter boot mode via the PC5 MSC
                    }
                    break;
                case "Main":
                    if (drv != null)
                    {
                        drv.RunMainApplication();
                    }
                    break;
            }
        }

        #region Firmware Update

        /// <summary>
        /// The static flags are set before the write so the boot-mode instance used by
        /// WriteMemoryImage sees them as well.
        /// </summary>
        public void UpdateFirmware(MemoryImage memoryImage, int encryptionType, ProgressDelegate progressDelegate)
        {
            UpdateFirmwareRequest = true;
            EncryptionType = encryptionType;

            try
            {
                this.WriteMemoryImage(memoryImage, progressDelegate);
            }
            finally
            {
                // Only the request flag is reset, even when the write throws. EncryptionType keeps
                // its value until the next update sets it.
                UpdateFirmwareRequest = false;
            }
        }
        #endregion //Firmware Update

        /// <summary>
        /// Generates writes from the cached device map at the given address, or an empty array when
        /// no map is cached.
        /// </summary>
        internal MemoryWrite[] GetCachedMapMemoryWrites(uint startingAddress)
        {
            if (this.DeviceMap != null)
                return MapWriter.getMemoryWrites(this.DeviceMap, startingAddress);
            else
                return new MemoryWrite[0];
        }

        /// <summary>
        /// Replaces the cached map and raises CachedMapUpdated through the DeviceMap setter.
        /// </summary>
        internal void UpdateCachedMap(PVMDevice devMap)
        {
            this.DeviceMap = devMap;
        }

        #endregion

        #region EZ-ECU tools

        /// <summary>
        /// Returns errors active on the device currently.
        /// </summary>
        /// <returns></returns>
        public PC5FamilyDeviceErrorInfo GetDeviceActiveErrors()
        {
            // Display fields come from GetInfo, so this also performs the boot-info and, for USB
            // or CAN, the firmware and manufacturing reads.
            DORLATIX.Devices.IDeviceInfo devInfo = this.GetInfo();
            var deviceErrorInfo = new PC5FamilyDeviceErrorInfo();
            deviceErrorInfo.DisplayName = devInfo.DisplayName;
            deviceErrorInfo.DisplayAbbr = devInfo.DisplayAbbr;
            deviceErrorInfo.Description = devInfo.Description;
            deviceErrorInfo.Image = devInfo.Image;
            byte[] errArr = this.GetActiveErrorList();
            if (errArr != null)
            {
                // The entry count is the single byte at index 0, so at most 255 entries. Entries
                // start at offset 4 and take 8 bytes each: with a count of 2, the first uses bytes
                // 4 to 11 and the second bytes 12 to 19.
                uint entryCount = Convert.ToUInt32(errArr[0]);
                ErrorEntry[] errorInfo = new ErrorEntry[entryCount];
                int offset = 4;
                // Entries are stored from the last slot backwards, so the returned array is in
                // reverse device order. With 2 entries, the one at offset 4 becomes Errors[1].
                int slot = (int)entryCount - 1;
                for (int i = 0; i < (int)entryCount; i++)
                {
                    ErrorEntry errorObj = new ErrorEntry();
                    uint value = BitConverter.ToUInt32(errArr, offset);
                    // The code keeps the low 27 bits of the first word, while GetSeverity receives
                    // the whole word.
                    errorObj.ErrorCode = value & 0x07FFFFFF;
                    offset += 4;
                    // The raw value is divided by 1000; a raw value of 2500 gives 2.5 seconds.
                    errorObj.Timestamp = Convert.ToSingle(BitConverter.ToUInt32(errArr, offset)) / 1000; //this is in seconds; 
                    offset += 4;
                    errorObj.Severity = PC5FamilyDeviceErrorInfo.GetSeverity(value);
                    errorObj.Description = PC5FamilyDeviceErrorInfo.GetDescription(errorObj.ErrorCode);
                    errorInfo[slot] = errorObj;
                    slot--;
                }

                deviceErrorInfo.Errors = errorInfo;
            }

            return deviceErrorInfo;
        }
        #endregion

        #region Private

        internal volatile bool IsWritingSolution = false;

        /// <summary>
        /// Raised by ChannelProvider_onReceived for every value the channel provider delivers.
        /// </summary>
        internal event onPC5ChannelReceived onChannelReceived;

        /// <summary>
        /// Cache for ReadManufacturing; null means not read yet.
        /// </summary>
        private Byte[] manufacturingData
        {
            get;
            set;
        }

        /// <summary>
        /// Cache for ReadDefaultAddress; null means not read yet.
        /// </summary>
        private Byte[] defaultAddress
        {
            get;
            set;
        }

        private DORLATIX.Maps.PVM.PVMDevice _DeviceMap;
        /// <summary>
        /// The setter is private, so the map changes only through ReadMap, ReadDeviceMap and
        /// UpdateCachedMap, and every change raises CachedMapUpdated, even when the value is the
        /// same.
        /// </summary>
        internal DORLATIX.Maps.PVM.PVMDevice DeviceMap
        {
            get { return this._DeviceMap; }
            private set
            {
                this._DeviceMap = value;

                var cachedMapUpdated = this.CachedMapUpdated;
                if (cachedMapUpdated != null)
                    cachedMapUpdated(this, EventArgs.Empty);
            }
        }

        public event EventHandler CachedMapUpdated;

        #endregion


        #region Members

        /// <summary>
        /// Guards memory writes, erases and datafile caching for this instance only. The boot-mode
        /// instance has its own lock.
        /// </summary>
        private object SynchRoot = new object();
        

        #endregion // Members

        #region Members

        /// <summary>
        /// Public cache used by ReadSystemBootInfo. A null value makes the next read go to the
        /// driver.
        /// </summary>
        public SystemBootInfo SystemBootInfo;
        /// <summary>
        /// Static, so the flag is shared by every instance. This is what lets a boot-mode instance
        /// see an update started on the main instance.
        /// </summary>
        public static bool UpdateFirmwareRequest = false;
        private static int EncryptionType;
        /// <summary>
        /// Used only by InstallDriver to serialize replacing the channel provider.
        /// </summary>
        readonly object ChannelProviderSync = new object();
        /// <summary>
        /// Set once by the constructor as the inverse of the channels argument.
        /// </summary>
        bool discoverDevice;
        #endregion



        #region Channels
        /// <summary>
        /// Fixed at construction. When false, InstallDriver creates no channel provider.
        /// </summary>
        public bool ChannelsEnabled { get; private set; }
        #endregion
    }
}
