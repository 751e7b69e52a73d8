/*
 * Captures, stores, restores and simulates the memory of the devices that make up a C3 device.
 * CreateFromDevice reads FRAM, flash, boot info and map type from each contributing device
 * connected over USB. Serialize and Deserialize write and read that set as nested KLV entries with
 * a version stamp. ApplyToDevice writes each stored FRAM block back into the matching live device.
 * BeginSimulatingDevices builds a simulated device over an in-memory image of each stored device.
 * EndSimulatingDevices tears those simulated devices down again.
 */
using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.Memory;
using DORLATIX.Files.Binary;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DORLATIX.Devices.PC5.Solutions
{
    /// <summary>
    /// Binary Solution Format
    /// </summary>
    public class BinarySolution
    {
        /// <summary>
        /// A read-only view over Devices, so callers cannot add or remove stored devices through
        /// it.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<StoredDevice> StoredDevices => Devices.AsReadOnly();

        public SourceTypeID SolutionSourceType { get; private set; }

        /// <summary>
        /// Lays out flash at address 0 and FRAM at 0x80000000, the same addresses CreateFromDevice
        /// reads from and ApplyToDevice writes to.
        /// </summary>
        public MemoryImage CreateMemoryImage(StoredDevice device)
        {
            var image = new MemoryImage();
            var flashBlock = new MemoryBlock(0x0, device.FlashData);
            var framBlock = new MemoryBlock(0x80000000, device.FramData);
            image.Blocks.Add(flashBlock);
            image.Blocks.Add(framBlock);
            return image;
        }

        public void BeginSimulatingDevices()
        {
            foreach (var sd in StoredDevices)
            {
                // A stored device that is already being simulated is skipped, so calling this
                // twice does not create duplicates.
                if (!SimulatedDevices.ContainsKey(sd))
                {
                    var image = CreateMemoryImage(sd);
                    // 0x30000 equals the 0x28000 flash bytes plus the 0x8000 FRAM bytes that
                    // CreateFromDevice reads, so images of any other size are not simulated.
                    if (image.Size == 0x30000)
                    {
                        var boardId = sd.BootInfo.BoardID;
                        var providers = DeviceService.GetProviders();
                        Providers.IDeviceProvider provider = null;
                        var providerType = BaseProvider<BaseDevice>.GetProviderType(boardId);
                        for (int i = 0; i < providers.Length; ++i)
                        {
                            // Only an exact type match counts, so a subclass of the provider type
                            // is not picked. If no provider matches, the stored device is skipped
                            // silently.
                            if (providers[i].GetType() == providerType)
                            {
                                provider = providers[i];
                                break;
                            }
                        }

                        if (provider != null)
                        {
                            // The device is registered in SimulatedDevices before its memory
                            // driver is installed.
                            BaseDevice dev = CreateDeviceFromProvider(provider, boardId);
                            dev.SimulationSource = this;
                            SimulatedDevices.Add(sd, dev);
                            var driver = new Drivers.BaseMemDriver(dev, image, boardId);
                            dev.InstallDriver(driver);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each device is torn down inside its own try block, so one failure is logged and the rest
        /// are still processed. The map is cleared at the end, including entries whose removal
        /// failed.
        /// </summary>
        public void EndSimulatingDevices()
        {
            foreach (var kvp in SimulatedDevices)
            {
                try
                {
                    kvp.Value.UninstallDriver(kvp.Value.GetDriver().Path);
                    // Removal through the provider only happens when the device's provider
                    // implements ISimulateDeviceProvider; otherwise only the driver is
                    // uninstalled.
                    if (DeviceService.getAssociatedProvider(kvp.Value) is Providers.ISimulateDeviceProvider provider)
                    {
                        provider.RemoteRemoveDevice(kvp.Value);
                    }
                }
                catch (Exception ex)
                {
                    Diagnostics.Logger.Log(ex, "Error removing simulated device!");
                }
            }

            SimulatedDevices.Clear();
        }

        /// <summary>
        /// Temporary way to create simulated devices
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static BaseDevice CreateDeviceFromProvider(Providers.IDeviceProvider provider, BoardID id)
        {
            BaseDevice result = null;

            // Several board IDs share PC5Provider. A board ID with no case here leaves the result
            // null, and every device is created with an empty Guid.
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
                    result = (provider as PC5Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.PC6:
                    result = (provider as PC6Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.PC5Ex:
                    result = (provider as PC5ExProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.SFM:
                    result = (provider as SFMProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.IGN:
                    result = (provider as IM5Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.MELDEVOMarine:
                    result = (provider as MELDEVOMarineProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.LorreriaFusion:
                    result = (provider as LorreriaFusionProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DFC:
                    result = (provider as DFC5Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DFC6:
                    result = (provider as DFC6Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.TBR:
                    result = (provider as TBRProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DFI:
                    result = (provider as DFIProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.TAB:
                    result = (provider as TABProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.Rhinehart:
                    result = (provider as RPMProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.Freedom:
                    result = (provider as FPEProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.FuelMoto:
                    result = (provider as FMProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.FuelMoto6:
                    result = (provider as FM6Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.PCFC:
                    result = (provider as PCFCProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.PCFC6:
                    result = (provider as PCFC6Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DFS:
                    result = (provider as DFSProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.TelnoRio:
                    result = (provider as PyroPakProvider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DYNA3000:
                    result = (provider as Dyna3000Provider).CreateNewDevice(default(Guid));
                    break;
                case BoardID.DYNA2000:
                    result = (provider as Dyna2000SEProvider).CreateNewDevice(default(Guid));
                    break;
            }

            return result;
        }

        public ApplySolutionResult ApplyToDevice(C3.C3Device device)
        {
            ApplySolutionResult result = ApplySolutionResult.OK;

            // The counts must match first; each stored device is then paired with the first live
            // contributer not yet paired that has the same DeviceType.
            if (device.contributers.Count == Devices.Count)
            {
                var pairedIDs = new List<DeviceID>();
                foreach (var storedDevice in Devices)
                {
                    // Pairs each stored device with the first live contributer of the same type
                    // that is not yet paired. For stored types A, A, B and contributers A1, B1,
                    // A2, the first A gets A1, the second A gets A2, and B gets B1.
                    var devID1 = device.contributers.FirstOrDefault(d => d.Type == storedDevice.DeviceType && !pairedIDs.Contains(d));
                    pairedIDs.Add(devID1);
                    var liveDevice = DeviceService.GetDevice(devID1) as BaseDevice;
                    if (liveDevice != null)
                    {
                        var driver = liveDevice.GetDriver() as Drivers.BaseDriver;
                        if (driver is Drivers.BaseMainUsbDriver)
                        {
                            if (liveDevice.ReadSystemBootInfo().BoardID == storedDevice.BootInfo.BoardID)
                            {
                                if (((PC5DeviceInfo)liveDevice.GetInfo()).MapType == storedDevice.MapType)
                                {
                                    // Only the FRAM data is written back; flash in the live device
                                    // is left as it is.
                                    var write = new MemoryWrite(0x80000000, storedDevice.FramData);

                                    if (liveDevice.EnterEditMode())
                                    {
                                        try
                                        {
                                            liveDevice.WriteMemory(new[] { write }, null);
                                            // Called after the write, while still in edit mode;
                                            // the finally then always leaves edit mode, even if
                                            // the write throws.
                                            liveDevice.ReadDataFile(true);
                                        }
                                        finally
                                        {
                                            liveDevice.ExitEditMode();
                                        }
                                    }
                                    else
                                    {
                                        // A board ID mismatch, a CAN or boot-mode driver, or a
                                        // failed edit-mode entry sets the result but does not stop
                                        // the loop, so later devices may still be written. Because
                                        // OK is never set again, the last failure seen is the one
                                        // returned.
                                        result = ApplySolutionResult.FailedToEnterEditMode;
                                    }
                                }
                                else
                                {
                                    result = ApplySolutionResult.MapTypeMismatch;
                                    // A map type mismatch or a missing device stops the loop at
                                    // once, so devices after it are not written.
                                    break;
                                }
                            }
                            else
                            {
                                result = ApplySolutionResult.BoardIdMismatch;
                            }
                        }
                        else
                        {
                            if (driver is Drivers.BaseCanDriver)
                            {
                                result = ApplySolutionResult.DeviceConnectedOverCan;
                            }
                            else
                            {
                                result = ApplySolutionResult.DeviceInBootMode;
                            }
                        }
                    }
                    else
                    {
                        result = ApplySolutionResult.MissingDevice;
                        break;
                    }
                }
            }
            else
            {
                result = ApplySolutionResult.NumberOfDevicesMismatch;
            }

            return result;
        }

        /// <summary>
        /// Fails with an exception when any found contributer is locked, connected over CAN, in
        /// another driver mode, or has no driver. A contributer that DeviceService cannot find is
        /// skipped, which leaves fewer stored devices than contributers, and ApplyToDevice then
        /// reports NumberOfDevicesMismatch.
        /// </summary>
        public static BinarySolution CreateFromDevice(C3.C3Device device)
        {
            var result = new BinarySolution();
            result.SolutionSourceType = (SourceTypeID)device.ID.Type;
            foreach (var devID in device.contributers)
            {
                var liveDevice = DeviceService.GetDevice(devID) as BaseDevice;

                if (liveDevice != null)
                {
                    var driver = liveDevice.GetDriver() as Drivers.BaseDriver;
                    if (driver != null)
                    {
                        if (driver is Drivers.BaseMainUsbDriver)
                        {
                            var storedDevice = new StoredDevice();
                            var map = liveDevice.ReadMap();
                            bool isLocked = map.mapLocked;
                            if (!isLocked)
                            {
                                // Reads 0x8000 FRAM bytes and 0x28000 flash bytes, which together
                                // make up the 0x30000 image size that BeginSimulatingDevices
                                // expects.
                                storedDevice.FramData = liveDevice.ReadMemory(0x80000000, 0x00008000, null);
                                storedDevice.FlashData = liveDevice.ReadMemory(0x00000000, 0x00028000, null);
                                storedDevice.BootInfo = liveDevice.ReadSystemBootInfo();
                                storedDevice.MapType = ((PC5DeviceInfo)liveDevice.GetInfo()).MapType;
                                storedDevice.DeviceType = devID.Type;
                                // A true return is logged with the C3 and device names; the stored
                                // device is added either way.
                                if (storedDevice.DisableRevXTend())
                                {
                                    DORLATIX.Diagnostics.Logger.Log("Disabled RevXtend for " + device.DisplayName + "." + liveDevice.DisplayName + " while saving BinarySolution.", "");
                                }
                                result.Devices.Add(storedDevice);
                            }
                            else
                            {
                                throw new InvalidCastException("Cannot read a locked map!");
                            }
                        }
                        else
                        {
                            if (driver is Drivers.BaseCanDriver)
                            {
                                throw new InvalidOperationException("The " + liveDevice.DisplayName + " is connected via CAN! All devices must be connected via USB to clone.");
                            }
                            else
                            {
                                throw new InvalidOperationException("The " + liveDevice.DisplayName + " is either connected via CAN or in boot mode. All devices must be connected via USB and booted to main mode to clone.");
                            }
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("The " + liveDevice.DisplayName + " is not connected!");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each stored device to the simulated device built from it by BeginSimulatingDevices.
        /// </summary>
        private readonly Dictionary<StoredDevice, BaseDevice> SimulatedDevices = new Dictionary<StoredDevice, BaseDevice>();
        private readonly List<StoredDevice> Devices = new List<StoredDevice>();

        /// <summary>
        /// These values are the keys written into the file, so renumbering them changes the format
        /// of saved files. The DeviceEntry_ keys live inside each DeviceEntry's own nested KLV
        /// block, separate from the top-level keys.
        /// </summary>
        private enum BinarySolutionKey : ushort
        {
            DeviceEntry = 1,
            DeviceEntry_FlashData = 16,
            DeviceEntry_FramData,
            DeviceEntry_BootInfo,
            DeviceEntry_MapType,
            DeviceEntry_DeviceType,

            BinarySolution_Version = 0x0040,
            BinarySolution_SolutionSourceTypeID,
        }
        /// <summary>
        /// Deserialize rejects any file whose version is higher than this.
        /// </summary>
        private static readonly int SOLUTION_VERSION = 1;

        public int Serialize(Stream stream)
        {
            var encoder = new KLVEncoder(stream, false);

            // BitConverter writes in the machine's byte order; the version and source type each
            // take four bytes.
            encoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.BinarySolution_Version, BitConverter.GetBytes(SOLUTION_VERSION)));
            encoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.BinarySolution_SolutionSourceTypeID, BitConverter.GetBytes((int)(ushort)SolutionSourceType)));

            foreach (var dev in Devices)
            {
                // Each device is encoded into its own buffer, then embedded as the data of one
                // top-level DeviceEntry.
                var devEncoder = new KLVEncoder(false);

                devEncoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry_FlashData, dev.FlashData));
                devEncoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry_FramData, dev.FramData));
                devEncoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry_BootInfo, dev.BootInfo.SerializeBinary()));
                devEncoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry_MapType, BitConverter.GetBytes(dev.MapType)));
                // The device type is written as a four-byte uint, and Deserialize reads it back as
                // Int32 and narrows it to ushort.
                devEncoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry_DeviceType, BitConverter.GetBytes((uint)dev.DeviceType)));

                devEncoder.EndEncoding();

                encoder.EncodeNext(new KLVEntry((ushort)BinarySolutionKey.DeviceEntry, devEncoder.GetData()));
            }

            encoder.EndEncoding();

            // Returns the outer encoder's Count after encoding has ended.
            return encoder.Count;
        }

        public byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                Serialize(stream);
                return stream.ToArray();
            }
        }

        public static BinarySolution Deserialize(byte[] data, int offset = 0)
        {
            var decoder = new KLVDecoder(data, offset);
            var solutionVersion = -1;

            var result = new BinarySolution();

            // Unknown top-level keys are ignored, and the version may appear anywhere, because it
            // is only checked after every entry has been read.
            foreach (var kvp in decoder.Entries)
            {
                if (kvp.Key == (ushort)BinarySolutionKey.BinarySolution_Version)
                {
                    solutionVersion = kvp.GetDataAsInt32();
                }
                else if (kvp.Key == (ushort)BinarySolutionKey.BinarySolution_SolutionSourceTypeID)
                {
                    result.SolutionSourceType = (SourceTypeID)kvp.GetDataAsInt32();
                }
                else if (kvp.Key == (ushort)BinarySolutionKey.DeviceEntry)
                {
                    var devDecoder = new KLVDecoder(kvp.Data, 0);
                    var device = new StoredDevice();

                    foreach (var devKvp in devDecoder.Entries)
                    {
                        // Unknown keys inside a device entry are ignored; fields that are absent
                        // keep their StoredDevice defaults.
                        switch ((BinarySolutionKey)devKvp.Key)
                        {
                            case BinarySolutionKey.DeviceEntry_FlashData:
                                device.FlashData = devKvp.Data;
                                break;

                            case BinarySolutionKey.DeviceEntry_FramData:
                                device.FramData = devKvp.Data;
                                break;

                            case BinarySolutionKey.DeviceEntry_BootInfo:
                                device.BootInfo = new Configs.SystemBootInfo();
                                device.BootInfo.DeserializeBinary(devKvp.Data);
                                break;

                            case BinarySolutionKey.DeviceEntry_MapType:
                                device.MapType = devKvp.GetDataAsInt32();
                                break;

                            case BinarySolutionKey.DeviceEntry_DeviceType:
                                device.DeviceType = (ushort)devKvp.GetDataAsInt32();
                                break;
                        }
                    }

                    result.Devices.Add(device);
                }
            }

            // Only versions above SOLUTION_VERSION or a missing version are rejected. A file
            // stamped 2 throws even though its devices were already parsed, while a file stamped 0
            // is accepted.
            if (solutionVersion > SOLUTION_VERSION)
            {
                throw new InvalidOperationException($"Cannot open file! This software supports up to version {SOLUTION_VERSION} dsln files, but this file is version {solutionVersion}.");
            }
            else if (solutionVersion == -1)
            {
                throw new InvalidOperationException("Cannot open file! The version was not specified.");
            }

            return result;
        }
    }
}
