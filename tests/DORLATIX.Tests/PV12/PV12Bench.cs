using System;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Devices;
using DORLATIX.Devices.PV12;
using DORLATIX.Devices.PV12.boot;
using DORLATIX.Tests.Suite;
using DZX.Devices.USB.Units;

namespace DORLATIX.Tests.PV12
{
    /// <summary>
    /// Plugs stand-in Power Vision CX units in, where the program's one PV12 provider (application
    /// side) and PVCX bootloader provider (HID side) find them.
    /// </summary>
    static class PV12Bench
    {
        public static readonly PV12Provider Provider = Started.Provider<PV12Provider>();
        public static readonly PVCXBootProvider BootProvider = Started.Provider<PVCXBootProvider>();

        // Makes the providers before any unit is plugged in.
        static PV12Bench()
        {
        }

        public static PV12Unit NewUnit(string serialNumber = "CX0001")
        {
            return new PV12Unit(Guid.NewGuid(), serialNumber, new Version(2, 1, 0, 7), new Version(1, 0, 0, 3));
        }

        /// <summary>Plugs the unit in and waits for the PV12 device the provider connects for it.</summary>
        public static Task<PV12Device> Plug(PV12Unit unit)
        {
            unit.Plug();
            return Ui.Until(() => Connected(unit));
        }

        public static PV12Device Connected(PV12Unit unit)
        {
            return DeviceService.GetConnectedDevices().OfType<PV12Device>().FirstOrDefault(d => d.DeviceGuid == unit.Guid);
        }

        /// <summary>The unit's device on its HID side (bootloader or application).</summary>
        public static PVCXBootDevice BootDevice(PV12Unit unit)
        {
            return DeviceService.GetConnectedDevices().OfType<PVCXBootDevice>().FirstOrDefault(d => d.Guid == unit.Guid);
        }
    }
}
