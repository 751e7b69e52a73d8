/*
 * Represents a composite C3 device built from a list of contributing device IDs, and takes its
 * live data, serial number and data file from the first contributor found among the associated
 * PC5-type devices, falling back to the associated DFC5-type devices. The constructor creates a
 * matching channel value provider and refreshes its channels once from the contributor's system
 * info. GetInfo builds a serial number from connected contributors. readDataFile turns the
 * contributor's system info into vehicle and per-cylinder configuration objects. Disposal
 * refreshes the provider's channels with false, then disposes it.
 */
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.C3.Configs;
using DORLATIX.Devices.PC5.C3.DFC5;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Localization;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.PC5.C3
{
    public class C3Device : Device
    {
        /// <summary>
        /// Copied from the constructor's array in its original order, so FirstOrDefault lookups
        /// below return the earliest matching ID when duplicates of a type exist.
        /// </summary>
        public List<DeviceID> contributers { get; private set; }

        /// <summary>
        /// Assigned only in the constructor; stays null when no contributor matches a PC5 or DFC5
        /// associated type, and is reset to null on disposal.
        /// </summary>
        public C3DeviceChannelValueProvider ChannelValueProvider { get; private set; }

        public C3Device(byte index, DeviceID[] devices)
            :base(index)
        {
            this.contributers = new List<DeviceID>();
            this.contributers.AddRange(devices);

            // Candidate types are tried in the order the associated-type list returns them, and
            // the first one present among the contributors wins.
            foreach (var id in C3Devices.GetAssociatedPC5TypeDevices())
            {
                DeviceID contributer = this.contributers.FirstOrDefault(d=>d.Type == (ushort)id);
                // FirstOrDefault yields default(DeviceID) when no contributor has this type, so
                // this comparison means "type present".
                if (contributer != default(DeviceID))
                {
                    // The safe cast and null-conditional call make sysInfo null when the device is
                    // missing or not a BaseDevice, as well as when it has no system info.
                    SystemInfo sysInfo = (DeviceService.GetDevice(contributer) as BaseDevice)?.GetSystemInfo();
                    if (sysInfo == null)
                    {
                        // Leaves the PC5 search entirely rather than trying the next PC5 type, so
                        // the DFC5 fallback below gets its chance.
                        break;
                    }
                    ChannelValueProvider = new C3.PC5Network.PC5NetChannelValueProvider(this, sysInfo);
                    ((C3.PC5Network.PC5NetChannelValueProvider)ChannelValueProvider).RefreshAvailableChannels(true, sysInfo);
                    break;
                }
            }
            // Only reached with a null provider when no PC5-type contributor produced one,
            // including the early-break case above.
            if (ChannelValueProvider == null)
            {
                foreach (var id in C3Devices.GetAssociatedDFC5TypeDevices())
                {
                    DeviceID contributer = this.contributers.FirstOrDefault(d => d.Type == (ushort)id);
                    if (contributer != default(DeviceID))
                    {
                        // Unlike the PC5 branch, this uses a hard cast and no null check on the
                        // system info.
                        SystemInfo sysInfo = ((BaseDevice)DeviceService.GetDevice(contributer)).GetSystemInfo();
                        ChannelValueProvider = new C3DeviceDFC5ChannelValueProvider(this, sysInfo);
                        ((C3DeviceDFC5ChannelValueProvider)ChannelValueProvider).RefreshAvailableChannels(true, sysInfo);
                        break;
                    }
                }
            }

        }

        public override string GetDescription(IDevice device)
        {
            return base.GetDescription(device).Localize();
        }

        /// <summary>
        /// Starts from the base info and overwrites or extends only its SerialNumber, reading
        /// serials only from contributors that are connected BaseDevices.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var toReturn = base.GetInfo();
            // With exactly one contributor, its serial is copied directly regardless of its type.
            if(this.contributers.Count == 1)
            {
                if( DeviceService.GetDevice(this.contributers[0]) is BaseDevice)
                {
                    if(DeviceService.IsDeviceConnected(this.contributers[0]))
                        ((DeviceInfo)toReturn).SerialNumber = ((DeviceInfo)((BaseDevice)DeviceService.GetDevice(this.contributers[0])).GetInfo()).SerialNumber;
                }
            }
            else if(this.contributers.Count > 1)
            {
                // With several contributors, the first connected PC5-type contributor supplies the
                // base serial.
                foreach (var id in C3Devices.GetAssociatedPC5TypeDevices())
                {
                    DeviceID contributer = this.contributers.FirstOrDefault(d => d.Type == (ushort)id);
                    if (contributer != default(DeviceID))
                    {
                        if (DeviceService.GetDevice(contributer) is BaseDevice)
                        {
                            if (DeviceService.IsDeviceConnected(contributer))
                            {
                                ((DeviceInfo)toReturn).SerialNumber = ((DeviceInfo)((BaseDevice)DeviceService.GetDevice(contributer)).GetInfo()).SerialNumber;
                                break;
                            }
                        }
                    }
                }
                // Bluetooth serials are appended only when a serial is already present. For
                // example, a PC5 serial "A" with a connected A2DP contributor "B" and PPP
                // contributor "C" gives "ABC".
                if (((DeviceInfo)toReturn).SerialNumber != null)
                {
                    foreach(var contributer in this.contributers)
                    {
                        // Only the first connected A2DP contributor is appended, then the loop
                        // stops.
                        if (contributer.Type == (ushort)DeviceType.BluetoothA2dp)
                        {
                            if (DeviceService.GetDevice(contributer) is BaseDevice)
                            {
                                if (DeviceService.IsDeviceConnected(contributer))
                                {
                                    ((DeviceInfo)toReturn).SerialNumber += ((DeviceInfo)((BaseDevice)DeviceService.GetDevice(contributer)).GetInfo()).SerialNumber;
                                    break;
                                }
                            }
                        }
                    }
                    // Appended after the A2DP serial, so the order of the concatenation is fixed
                    // as PC5, A2DP, PPP.
                    foreach (var contributer in this.contributers)
                    {
                        if (contributer.Type == (ushort)DeviceType.BluetoothPpp)
                        {
                            if (DeviceService.GetDevice(contributer) is BaseDevice)
                            {
                                if (DeviceService.IsDeviceConnected(contributer))
                                {
                                    ((DeviceInfo)toReturn).SerialNumber += ((DeviceInfo)((BaseDevice)DeviceService.GetDevice(contributer)).GetInfo()).SerialNumber;
                                    break;
                                }
                            }
                        }
                    }
                }
                // When no serial was found, a connected DFC5-type contributor supplies it, and
                // nothing is appended to it.
                if (((DeviceInfo)toReturn).SerialNumber == null)
                {
                    foreach (var id in C3Devices.GetAssociatedDFC5TypeDevices())
                    {
                        DeviceID contributer = this.contributers.FirstOrDefault(d => d.Type == (ushort)id);
                        if (contributer != default(DeviceID))
                        {
                            if (DeviceService.GetDevice(contributer) is BaseDevice)
                            {
                                if (DeviceService.IsDeviceConnected(contributer))
                                {
                                    ((DeviceInfo)toReturn).SerialNumber = ((DeviceInfo)((BaseDevice)DeviceService.GetDevice(contributer)).GetInfo()).SerialNumber;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Builds a new DataFile named after this device. When no contributor's file can be read,
        /// it contains only that name.
        /// </summary>
        internal DataFile readDataFile()
        {
            var toReturn = new DataFile();
            toReturn.DeviceName = base.Name;

            DataFile baseFile = null;

            // ReadDataFile(false) is called on the contributor; a null result moves on to the next
            // associated type instead of stopping.
            foreach (var id in C3Devices.GetAssociatedPC5TypeDevices())
            {
                DeviceID contributer = this.contributers.FirstOrDefault(d => d.Type == (ushort)id);
                if (contributer != default(DeviceID))
                {
                    baseFile = ((BaseDevice)DeviceService.GetDevice(contributer)).ReadDataFile(false);
                }
                // Checked after every type, so a non-null file from any earlier type ends the
                // search.
                if (baseFile != null)
                {
                    break;
                }
            }
            // DFC5-type contributors are only consulted when no PC5-type contributor returned a
            // file.
            if (baseFile == null)
            {
                foreach (var id in C3Devices.GetAssociatedDFC5TypeDevices())
                {
                    DeviceID contributer = this.contributers.FirstOrDefault(d => d.Type == (ushort)id);
                    if (contributer != default(DeviceID))
                    {
                        baseFile = ((BaseDevice)DeviceService.GetDevice(contributer)).ReadDataFile(false);
                    }
                    if (baseFile != null)
                    {
                        break;
                    }
                }
            }
            if (baseFile != null)
            {
                // The contributor's file is expected to carry a SystemInfo configuration, whose
                // cylinder count sizes the vehicle info.
                var systemInfo = (SystemInfo)baseFile.GetConfigurationByType(typeof(SystemInfo));
                VehicleInfo vi = new VehicleInfo(systemInfo.NumCylinders);
                toReturn.AddConfiguration(vi);


                // Indexed by the zero-based ChannelCylinderNumber of each system info slot, while
                // each CylinderInfo is created with that number plus one.
                C3.Configs.CylinderInfo[] cylConfigs = new C3.Configs.CylinderInfo[vi.numberOfCylindersControlled];

                // Setup a configuration object for each of the cylinders, associating the primary channel type with it if the parameter is not none, and the cylinder number is 
                // specified on the system info config object.
                if (systemInfo.SystemInfo1.ChannelType != ChannelType.Disabled)
                {
                    // Slots aimed at the same cylinder share one CylinderInfo. For example,
                    // SystemInfo1 and SystemInfo2 both on cylinder 0 produce a single
                    // CylinderInfo(1) with two primary channel types associated.
                    if (cylConfigs[(int)systemInfo.SystemInfo1.ChannelCylinderNumber] == null)
                        cylConfigs[(int)systemInfo.SystemInfo1.ChannelCylinderNumber] = new C3.Configs.CylinderInfo((byte)systemInfo.SystemInfo1.ChannelCylinderNumber + 1);
                    cylConfigs[(int)systemInfo.SystemInfo1.ChannelCylinderNumber].associatePrimaryChannelType(systemInfo.SystemInfo1.ChannelType);
                }

                if (systemInfo.SystemInfo2.ChannelType != ChannelType.Disabled)
                {
                    if (cylConfigs[(int)systemInfo.SystemInfo2.ChannelCylinderNumber] == null)
                        cylConfigs[(int)systemInfo.SystemInfo2.ChannelCylinderNumber] = new C3.Configs.CylinderInfo((byte)systemInfo.SystemInfo2.ChannelCylinderNumber + 1);
                    cylConfigs[(int)systemInfo.SystemInfo2.ChannelCylinderNumber].associatePrimaryChannelType(systemInfo.SystemInfo2.ChannelType);
                }
                if (systemInfo.SystemInfo3.ChannelType != ChannelType.Disabled)
                {
                    if (cylConfigs[(int)systemInfo.SystemInfo3.ChannelCylinderNumber] == null)
                        cylConfigs[(int)systemInfo.SystemInfo3.ChannelCylinderNumber] = new C3.Configs.CylinderInfo((byte)systemInfo.SystemInfo3.ChannelCylinderNumber + 1); ;
                    cylConfigs[(int)systemInfo.SystemInfo3.ChannelCylinderNumber].associatePrimaryChannelType(systemInfo.SystemInfo3.ChannelType);
                }
                if (systemInfo.SystemInfo4.ChannelType != ChannelType.Disabled)
                {
                    if (cylConfigs[(int)systemInfo.SystemInfo4.ChannelCylinderNumber] == null)
                        cylConfigs[(int)systemInfo.SystemInfo4.ChannelCylinderNumber] = new C3.Configs.CylinderInfo((byte)systemInfo.SystemInfo4.ChannelCylinderNumber + 1);
                    cylConfigs[(int)systemInfo.SystemInfo4.ChannelCylinderNumber].associatePrimaryChannelType(systemInfo.SystemInfo4.ChannelType);
                }

                // Add each cylinder config to the new data file representation of this device
                foreach (CylinderInfo ci in cylConfigs)
                    toReturn.AddConfiguration(ci);

            }
            return toReturn;
        }

        /// <summary>
        /// Refreshes the provider's channels with false before disposing it, mirroring the refresh
        /// with true done at construction.
        /// </summary>
        protected override void OnDisposingManaged()
        {
            if (this.ChannelValueProvider != null)
            {
                // The concrete type decides which RefreshAvailableChannels overload is called,
                // because the abstract base does not declare it.
                if (this.ChannelValueProvider is C3.PC5Network.PC5NetChannelValueProvider)
                {
                    ((C3.PC5Network.PC5NetChannelValueProvider)this.ChannelValueProvider).RefreshAvailableChannels(false);
                    ChannelValueProvider.Dispose();
                    ChannelValueProvider = null;
                }
                else if (this.ChannelValueProvider is C3DeviceDFC5ChannelValueProvider)
                {
                    ((C3DeviceDFC5ChannelValueProvider)this.ChannelValueProvider).RefreshAvailableChannels(false);
                    ChannelValueProvider.Dispose();
                    ChannelValueProvider = null;
                }
            }
            // The base cleanup runs last, after the provider has been released.
            base.OnDisposingManaged();
        }

    }
}
