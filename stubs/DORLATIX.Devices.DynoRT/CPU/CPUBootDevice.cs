// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// The dyno CPU unit running its bootloader, as it comes up after CPUDriver.JumpMainToBootloader.
    /// </summary>
    [DeviceTypeID(DeviceTypeID.OFD3_BL)]
    public class CPUBootDevice : CPUBaseDevice
    {
        public CPUBootDevice(byte index, Guid guid)
            : base(index, guid)
        {
        }

        /// <summary>The bootloader's link; it only marks the device connected.</summary>
        internal class BootDriver : IDeviceDriver
        {
            public string Path => null;

            public string DisplayName => GetType().Name;
        }
    }
}
