using System;
using DORLATIX.Devices.Updates;

namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The PV3's firmware in the auto-update listing: stock code "PV3", the version read at connect.
    /// </summary>
    public class PV3UpdateDescriptor : AutoUpdateDescriptor
    {
        public PV3UpdateDescriptor() : base("PV3")
        {
        }

        public override Version GetDeviceFirmwareVersion(IDevice device)
        {
            return (device as PV3Device)?.FirmwareVersion;
        }
    }
}
