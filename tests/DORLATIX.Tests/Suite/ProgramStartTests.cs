using System;
using System.Linq;
using DORLATIX.Devices;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Devices.PV3;
using DORLATIX.Suite;
using DORLATIX.Tests.PC5;
using DORLATIX.Tests.PV3;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    /// <summary>
    /// The program's start, run once in the test process as in the program: the controls leave
    /// design mode and the device providers are made. The benches take their providers from it.
    /// </summary>
    static class Started
    {
        static readonly Lazy<bool> Once = new Lazy<bool>(() =>
        {
            Program.Start();
            return true;
        });

        public static void Run()
        {
            _ = Once.Value;
        }

        /// <summary>The one provider of type T that the start made.</summary>
        public static T Provider<T>()
        {
            Run();
            return DeviceService.GetProviders().OfType<T>().Single();
        }
    }

    public class ProgramStartTests
    {
        [Fact]
        public void UnitsPluggedAfterTheStartAreEachFoundOnce()
        {
            Started.Run();
            PV3Unit pv3 = PV3Bench.NewUnit();
            PC5Unit pc5 = Units.Unit(BoardID.PC5);
            Ui.Run(async () =>
            {
                try
                {
                    await PV3Bench.Plug(pv3);
                    pc5.PlugUsb();
                    await Ui.Until(() => DeviceService.GetConnectedDevices().OfType<PC5Device>().FirstOrDefault(d => d.Guid == pc5.Guid));
                    Assert.Single(DeviceService.GetConnectedDevices().OfType<PV3Device>(), d => d.DeviceGuid == pv3.Guid);
                    Assert.Single(DeviceService.GetConnectedDevices().OfType<PC5Device>(), d => d.Guid == pc5.Guid);
                }
                finally
                {
                    pv3.Unplug();
                    pc5.UnplugUsb();
                }
            });
        }
    }
}
