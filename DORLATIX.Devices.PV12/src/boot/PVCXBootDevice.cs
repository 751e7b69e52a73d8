using System;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.PV12.boot
{
    /// <summary>
    /// A Power Vision CX seen on its HID interface: in its bootloader, or in its application
    /// (BootupMode Main), from which it can be sent to the bootloader.
    /// </summary>
    [DeviceDisplayName("Power Vision CX Bootloader", "PV-CX")]
    [DeviceDescription("Power Vision CX Reflash Tool Bootloader")]
    [DeviceCompany("Brirolio Research Inc")]
    [DeviceTypeID(103)]
    public class PVCXBootDevice : Device
    {
        public PVCXBootDevice(byte index) : base(index) { }

        /// <summary>The unit's GUID, as its driver read it (empty without a driver).</summary>
        public Guid Guid => (GetDriver() as PVCXBootDriver)?.Guid ?? Guid.Empty;

        /// <summary>The program the unit runs, as its driver found it (Original without a driver).</summary>
        public DeviceDriverMode BootupMode => (GetDriver() as PVCXBootDriver)?.DriverMode ?? DeviceDriverMode.Original;

        /// <summary>Restarts the unit into its bootloader.</summary>
        public void JumpToBoot()
        {
            (GetDriver() as PVCXBootDriver).ExecuteBootApp();
        }
    }
}
