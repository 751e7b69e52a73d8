using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// The identity every device reports; device kinds add their own details.
    /// </summary>
    public class DeviceInfo : IDeviceInfo
    {
        public Guid Guid { get; set; }

        public Version FirmwareVersion { get; set; }

        public string SerialNumber { get; set; }
    }
}
