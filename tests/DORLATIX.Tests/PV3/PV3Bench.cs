using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORLATIX.Devices;
using DORLATIX.Devices.PV3;
using DORLATIX.Devices.PV3.Boot;
using DORLATIX.Tests.Suite;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV3
{
    /// <summary>
    /// Plugs stand-in PV3 units into the stand-in USB bus, where the program's one PV3 provider
    /// and bootloader provider find them.
    /// </summary>
    static class PV3Bench
    {
        public static readonly PV3Provider Provider = Started.Provider<PV3Provider>();
        public static readonly PV3BootProvider BootProvider = Started.Provider<PV3BootProvider>();
        private static int units;

        public static PV3Unit NewUnit(PV3Vehicle vehicle = null)
        {
            // Interlocked keeps the serials distinct when tests run in parallel; the third unit
            // made is named "PV300003".
            int n = Interlocked.Increment(ref units);
            return new PV3Unit("PV3" + n.ToString("D5"), Guid.NewGuid(), new Version(1, 2, 3, 4), "76-100") { Vehicle = vehicle };
        }

        public static PV3Vehicle NewVehicle()
        {
            // The ECU image is 3000 bytes of i*7 cut to a byte, so byte 40 holds 280 - 256 = 24.
            var vehicle = new PV3Vehicle
            {
                Vin = "1HD1KTP19KB600001", TuneCompat = "TC-0042", ChecksumCompat = "CK-7", Model = "Touring", EcuSerialNumber = "ECU12345",
                PatchNumber = "P17", EcuModel = "Delphi-MT", EcuImage = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray(), EcuImageName = "stock.bin",
            };
            vehicle.Channels.Add(new PV3EcuChannel { Id = 10, Name = "Engine Speed", GenericUnit = 2, SpecificUnit = 0, Precision = 0 });
            // Throttle Position sets no units, and the channel test reads this back as a null
            // UnitId.
            vehicle.Channels.Add(new PV3EcuChannel { Id = 11, Name = "Throttle Position", Precision = 1 });
            return vehicle;
        }

        /// <summary>Plugs the unit in and waits for the PV3 device the provider connects for it.</summary>
        public static Task<PV3Device> Plug(PV3Unit unit)
        {
            unit.Plug();
            return Ui.Until(() => Connected(unit));
        }

        public static PV3Device Connected(PV3Unit unit)
        {
            return DeviceService.GetConnectedDevices().OfType<PV3Device>().FirstOrDefault(d => d.DeviceGuid == unit.Guid);
        }
    }
}
