using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Tests.Suite;

namespace DORLATIX.Tests.PC5
{
    /// <summary>
    /// Test helper: the PC5-family providers (made once, by the program's start), the
    /// memory a unit leaves the factory with, and the units themselves (the code's own simulated
    /// unit over a MemoryImage, and the USB/CAN stand-in).
    /// </summary>
    static class Units
    {
        public static readonly PC5Provider PC5 = Started.Provider<PC5Provider>();
        public static readonly SFMProvider SFM = Started.Provider<SFMProvider>();

        public const uint TableListAddress = 0x80006000;

        /// <summary>
        /// A unit's memory as it leaves the factory: cleared FRAM, the manufacturing record, and a
        /// data file (device setup in flash, rev limiter in FRAM) written by the code's own writer,
        /// with its default address table at 0x5000.
        /// </summary>
        public static MemoryImage FactoryImage(Guid guid, string serial)
        {
            var file = new DataFile();
            var table = new DefaultAddressTable { TableListAddress = TableListAddress };
            table.Default();
            file.AddConfiguration(table);
            foreach (BinaryConfiguration config in new BinaryConfiguration[] { new ROFlashAddressTable(), new RWFlashAddressTable(), new DORLATIX.Devices.PC5.Configs.Device(), new FramAddressTable(), new FeatureAddressTable(), new RevLimiter() })
            {
                config.Default();
                file.AddConfiguration(config);
            }
            ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM = 8000;
            return FactoryImage("PC5-TEST", guid, serial, BoardID.PC5, null, file, table);
        }

        /// <summary>
        /// As FactoryImage, for any part number and board: the boot info (if given) at 0x4000, then
        /// the data file written by the code's own writer and its address table at 0x5000.
        /// </summary>
        public static MemoryImage FactoryImage(string partNumber, Guid guid, string serial, BoardID board, byte[] bootInfo, DataFile file, DefaultAddressTable table)
        {
            var image = new MemoryImage();
            image.Write(BaseDevice.FramStartAddress, new byte[BaseDevice.FramSize], true);
            byte[] record = new Manufacturing { PartNumber = partNumber, SerialNumber = serial, MapType = 3, Guid = guid }.SerializeBinary();
            image.Write(0x20000, record.Take(24).ToArray(), true);
            image.Write(0x6100, record.Skip(24).ToArray(), true);
            if (bootInfo != null)
                image.Write(0x4000, bootInfo, true);

            using (var probe = new BaseDevice(0, false))
            {
                probe.InstallDriver(new BaseMemDriver(probe, image, board));
                var fram = new List<MemoryBlock>();
                var flash = new List<MemoryBlock>();
                probe.PrepareForWriteDataFile(file, fram, flash, new List<MemorySector>());
                foreach (MemoryBlock block in fram.Concat(flash))
                    image.Write(block.Address, block.Data, true);
            }
            image.Write(0x5000, table.SerializeBinary(), true);
            return image;
        }

        /// <summary>A PC5 made by its provider and connected to the code's simulated unit over the image.</summary>
        public static BaseDevice Simulated(MemoryImage image)
        {
            BaseDevice device = PC5.CreateNewDevice(Guid.NewGuid());
            device.InstallDriver(new BaseMemDriver(device, image, BoardID.PC5));
            return device;
        }

        public static byte[] BootInfo(BoardID board)
        {
            return new SystemBootInfo { BoardID = board, HardwareVersion = 2, BootloaderVersion = new Version(1, 2, 3, 4), FlashSize = 0x200000, FramSize = 0x8000, ConfigurationAddress = 0x5000, MainAppStartAddress = 0x28000, MainAppEndAddress = 0x7CFFF }.SerializeBinary();
        }

        /// <summary>A stand-in unit with factory memory, not yet plugged in.</summary>
        public static PC5Unit Unit(BoardID board, ProductID product = ProductID.PC5, CanID canId = CanID.PC5)
        {
            var guid = Guid.NewGuid();
            return Unit(guid, board, product, canId, FactoryImage(guid, "SN" + guid.ToString("N").Substring(0, 8)));
        }

        /// <summary>A stand-in unit (not yet plugged in) holding the image.</summary>
        public static PC5Unit Unit(Guid guid, BoardID board, ProductID product, CanID canId, MemoryImage image)
        {
            var unit = new PC5Unit(guid, (int)product, BootInfo(board), (byte)canId);
            unit.ChannelSize = id => DeviceChannelStatus.GetResponseSize((DeviceChannelID)id);
            foreach (MemoryBlock block in image.Blocks)
                unit.Write(block.Address, block.Data);
            return unit;
        }

        /// <summary>Waits until a connected device of type T has the unit's GUID and a driver of type D.</summary>
        public static T Connected<T, D>(Guid guid, int seconds = 10) where T : BaseDevice where D : class
        {
            return WaitFor(() => DeviceService.GetConnectedDevices().OfType<T>().FirstOrDefault(d => d.Guid == guid && d.GetDriver() is D), seconds);
        }

        /// <summary>Waits (blocking; up to the seconds given) until probe gives something other than null.</summary>
        public static T WaitFor<T>(Func<T> probe, int seconds = 10) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            for (T found = probe(); ; found = probe())
            {
                if (found != null)
                    return found;
                if (DateTime.Now > end)
                    throw new TimeoutException("Gave up waiting for a " + typeof(T).Name + ".");
                Thread.Sleep(20);
            }
        }
    }
}
