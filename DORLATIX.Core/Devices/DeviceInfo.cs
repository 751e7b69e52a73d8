using System;
using System.Drawing;

namespace DORLATIX.Devices
{
    /// <summary>
    /// The identity every device reports; device kinds add their own details.
    /// </summary>
    public class DeviceInfo : IDeviceInfo
    {
        public Guid Guid { get; set; }

        public Version FirmwareVersion { get; set; }

        public virtual string SerialNumber { get; set; }

        public string DisplayName { get; set; }

        public string DisplayAbbr { get; set; }

        public string Description { get; set; }

        public Image Image { get; set; }

        /// <summary>The model (part number) of the unit.</summary>
        public string Model { get; set; }

        /// <summary>The device's drivers, the one in use marked Active.</summary>
        public DeviceDriverInfo[] DriverInfo { get; set; } = new DeviceDriverInfo[0];
    }
}
