using System;
using System.Collections.Generic;
using System.Linq;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Tests.PC5;
using DORLATIX.Tests.Suite;
using Xunit;

namespace DORLATIX.Tests.C3
{
    /// <summary>
    /// Test helper: the memory of a C3 network member as it leaves the factory: as
    /// Units.FactoryImage (and its boot info at 0x4000), with the network setup in its data file: system info (one cylinder per
    /// output channel), the network block naming its partners, the wideband block, the speed/gear
    /// block and the VR (crank sensor) setup.
    /// </summary>
    static class Networks
    {
        public static MemoryImage Image(BoardID board, Guid guid, string serial, int cylinders, Action<DataFile> setup, NetworkDeviceId[] partners)
        {
            var info = new SystemInfo { NumChannels = 4, NumCylinders = (byte)cylinders, NumGears = 6 };
            SystemInfoChannel[] channels = { info.SystemInfo1, info.SystemInfo2, info.SystemInfo3, info.SystemInfo4 };
            for (int i = 0; i < cylinders; i++)
            {
                channels[i].ChannelCylinderNumber = (ChannelCylinder)i;
                channels[i].ChannelType = board == BoardID.IGN ? ChannelType.Ignition : ChannelType.Fuel;
            }
            var network = new Network { NumberOfDevices = (byte)partners.Length };
            for (int i = 0; i < partners.Length; i++)
                network.SetValue("Device" + (i + 1), partners[i]);
            var wideband = new Wideband { NumberOfChannels = 2 };
            wideband.Wideband1.Cylinders.Value = 0x01;
            wideband.Wideband2.Cylinders.Value = (byte)(((1 << cylinders) - 1) & ~1);
            var gear = new SpeedGear { Mode = GearMode.GearRatio };
            var table = new DefaultAddressTable { TableListAddress = Units.TableListAddress };
            var file = new DataFile();
            foreach (BinaryConfiguration config in new BinaryConfiguration[] { table, new ROFlashAddressTable(), new RWFlashAddressTable(), new DORLATIX.Devices.PC5.Configs.Device(),
                new FramAddressTable(), new FeatureAddressTable(), new RevLimiter(), info, network, wideband, gear, new VR() })
            {
                config.Default();
                file.AddConfiguration(config);
            }
            setup?.Invoke(file);
            return Units.FactoryImage("PC5-NET", guid, serial, board, Units.BootInfo(board), file, table);
        }

        /// <summary>A stand-in unit (not yet plugged in) with that memory.</summary>
        public static PC5Unit Unit(BoardID board, ProductID product, CanID canId, int cylinders, params NetworkDeviceId[] partners)
        {
            return Unit(board, product, canId, cylinders, null, partners);
        }

        /// <summary>As Unit, with the data file changed by setup before it is written.</summary>
        public static PC5Unit Unit(BoardID board, ProductID product, CanID canId, int cylinders, Action<DataFile> setup, params NetworkDeviceId[] partners)
        {
            var guid = Guid.NewGuid();
            return Units.Unit(guid, board, product, canId, Image(board, guid, "SN" + guid.ToString("N").Substring(0, 6), cylinders, setup, partners));
        }
    
        /// <summary>The C3 provider the program's start made.</summary>
        public static readonly C3DeviceProvider Provider = Started.Provider<C3DeviceProvider>();

        /// <summary>Waits (up to 20 s) until probe gives something other than null.</summary>
        public static T WaitFor<T>(Func<T> probe) where T : class
        {
            return Units.WaitFor(probe, 20);
        }

        /// <summary>The connected C3 device of type T whose contributers are exactly these units.</summary>
        public static T Network<T>(params IDevice[] units) where T : C3Device
        {
            return WaitFor(() => DeviceService.GetConnectedDevices().OfType<T>().FirstOrDefault(d => d.contributers.SequenceEqual(units.Select(u => u.ID))));
        }

        /// <summary>The connected device of type T on the unit, over a driver of type D.</summary>
        public static T Connected<T, D>(PC5Unit unit) where T : BaseDevice where D : class
        {
            return Units.Connected<T, D>(unit.Guid, 20);
        }
    }

    /// <summary>
    /// The C3 tests share the provider's view of every connected unit, so they run alone, after the
    /// other tests, with no units left from those (simulated units and units last seen on a CAN
    /// bus stay connected).
    /// </summary>
    [CollectionDefinition("C3 networks", DisableParallelization = true)]
    public class C3Networks : ICollectionFixture<C3Networks.Clean>
    {
        public class Clean
        {
            public Clean()
            {
                foreach (BaseDevice device in DeviceService.GetConnectedDevices().OfType<BaseDevice>())
                    DeviceService.RemoveDevice(device);
                GC.KeepAlive(Networks.Provider);
                new PC5ChannelProvider();
                new C3DevicePC5NetChannelProvider();
            }
        }
    }
}
