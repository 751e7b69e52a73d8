using System;

namespace DORLATIX.Devices.PV12.boot
{
    /// <summary>
    /// The unit's hardware feature report (ID 0x02): the report ID, the program running (0 boot,
    /// 1 user) and the unit's 16-byte GUID.
    /// </summary>
    public class PVCXBootDeviceHardwareInfo
    {
        public DeviceMode Mode { get; private set; }

        public Guid Guid { get; private set; }

        public static PVCXBootDeviceHardwareInfo FromBytes(byte[] report)
        {
            var guid = new byte[16];
            Buffer.BlockCopy(report, 2, guid, 0, guid.Length);
            return new PVCXBootDeviceHardwareInfo { Mode = (DeviceMode)report[1], Guid = new Guid(guid) };
        }
    }
}
