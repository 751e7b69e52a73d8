/*
 * Tests the PC5 memory provider: the memory groups it reports, FRAM reads and writes, flash images
 * that erase before writing, flash blocks that start partway into a sector, and the FRAM end
 * bound. USB tests pre-fill flash with zeros so an erase shows up as 0xFF, and they reconnect
 * after a flash write.
 */
using System.Linq;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.Providers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class MemoryTests
    {
        [Fact]
        public void MemoryLayoutReadWriteAndEraseThroughTheProvider()
        {
            var unit = Units.Unit(BoardID.PC5);
            // Zero bytes are written first, so an erase of this sector is visible as 0xFF.
            unit.Write(0x78000, new byte[0x1000]);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                IMemoryProvider memory = Units.PC5;

                MemoryGroup[] groups = memory.GetAvailableMemory(device);
                // Two groups, Flash and then Fram, in that order; the FRAM group is one
                // 0x8000-byte sector.
                Assert.Equal(new[] { "Flash", "Fram" }, groups.Select(g => g.Name));
                Assert.Equal(27, groups[0].Sectors.Count);
                Assert.Equal(0x8000u, groups[1].Sectors.Single().Size);

                byte[] bytes = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                // A FRAM address, written and read straight through the provider with no
                // reconnect.
                memory.WriteMemory(device, new[] { new MemoryWrite(0x80007F00, bytes) }, null);
                Assert.Equal(bytes, memory.ReadMemory(device, 0x80007F00, 16, null));

                // A flash image erases the sector it lands in (in boot mode) before writing.
                var image = new MemoryImage();
                image.Write(0x78000, bytes);
                memory.WriteMemoryImage(device, image, null);
                // The flash write leaves the unit in boot mode, so the device is fetched again
                // before reading.
                device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                Assert.Equal(bytes, memory.ReadMemory(device, 0x78000, 16, null));
                // The 16 image bytes are written, and the rest of the zero-filled 0x1000 bytes now
                // read 0xFF, so the sector was erased.
                Assert.Equal(Enumerable.Repeat((byte)0xFF, 0x1000 - 16), unit.Read(0x78010, 0x1000 - 16));
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void FlashBlocksStartingPartwayIntoASectorLandAtTheirOwnAddress()
        {
            var unit = Units.Unit(BoardID.PC5);
            unit.Write(0x78000, new byte[0x2000]);
            // The 16 bytes at 0x6100 are saved before the write, to show that the kept sector is
            // left unchanged.
            byte[] guidRecord = unit.Read(0x6100, 16);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                byte[] bytes = Enumerable.Range(1, 0x1000).Select(i => (byte)(i * 7)).ToArray();
                var image = new MemoryImage();
                // One block runs from the middle of a kept sector into the next; the other runs
                // from the middle of a read-write sector onto the first byte of the next.
                image.Write(0x6800, bytes);
                // 0x78800 + 0x801 = 0x79001, so the last byte lands at 0x79000.
                image.Write(0x78800, bytes.Take(0x801).ToArray());
                ((IMemoryProvider)Units.PC5).WriteMemoryImage(device, image, null);
                Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                Assert.Equal(bytes, unit.Read(0x6800, 0x1000));
                // The record at 0x6100 shares the kept sector with the block that starts at
                // 0x6800, and it survives the write.
                Assert.Equal(guidRecord, unit.Read(0x6100, 16));
                Assert.Equal(bytes.Take(0x801), unit.Read(0x78800, 0x801));
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void WriteRunningPastTheEndOfFramIsRefused()
        {
            BaseDevice unit = Units.Simulated(Units.FactoryImage(System.Guid.NewGuid(), "SN3"));
            // From 0x80007FF0, 17 bytes run one byte past the end of FRAM at 0x80008000, so the
            // driver throws.
            Assert.Throws<DORLATIX.Devices.Drivers.DriverException>(() => unit.WriteMemory(new[] { new MemoryWrite(0x80007FF0, new byte[17]) }, null));
            // Exactly 16 bytes end on the last FRAM byte and are accepted.
            unit.WriteMemory(new[] { new MemoryWrite(0x80007FF0, new byte[16]) }, null);
        }
    }
}
