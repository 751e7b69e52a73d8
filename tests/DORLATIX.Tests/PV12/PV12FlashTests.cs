/*
 * Tests the PVCX bootloader provider and driver on units from PV12Bench: flashing a firmware image
 * over HID, refusing an image too large, and writing a signed production record. The first test
 * starts from the running application and ends when the unit reconnects as a PV12 device. The
 * other two plug the unit in already in the bootloader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PV12.boot;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV12
{
    public class PV12FlashTests
    {
        [Fact]
        public async Task FirmwareIsFlashedOverHidAndTheUnitRestartsIntoIt()
        {
            PV12Unit unit = PV12Bench.NewUnit();
            await PV12Bench.Plug(unit);
            try
            {
                PVCXBootDevice running = await Ui.Until(() => PV12Bench.BootDevice(unit));
                Assert.Equal(DeviceDriverMode.Main, running.BootupMode);
                // 10000 bytes of a repeating pattern are placed at 0x3000, so a misplaced or short
                // write shows up in the flash comparison.
                byte[] firmware = Enumerable.Range(0, 10000).Select(i => (byte)(i * 13)).ToArray();
                var image = new MemoryImage();
                image.Write(0x3000, firmware);
                var progress = new List<(int, string)>();

                // The arguments are the HID-side device, the image, encryption type 1 (read back
                // from the unit below) and a callback that collects progress value and message
                // pairs.
                Assert.True(PV12Bench.BootProvider.UpdateFirmware(running, image, 1, (p, m) => progress.Add((p, m))));

                Assert.Equal(firmware, unit.Flash.Skip(0x3000).Take(firmware.Length));
                Assert.Equal(1, unit.EncryptionType);
                Assert.Equal(27, progress.Count(p => p.Item2.StartsWith("Erasing block")));
                Assert.Equal(new[] { 16, 50, 83 }, progress.Where(p => p.Item2.StartsWith("Writing memory")).Select(p => p.Item1));
                await Ui.Until(() => PV12Bench.Connected(unit));
            }
            finally
            {
                unit.Unplug();
            }
        }

        [Fact]
        public async Task FirmwareLargerThanTheFlashIsRefused()
        {
            PV12Unit unit = PV12Bench.NewUnit();
            unit.InBootloader = true;
            unit.Plug();
            try
            {
                PVCXBootDevice boot = await Ui.Until(() => PV12Bench.BootDevice(unit));
                var image = new MemoryImage();
                // An image of 512 × 1000 + 1 bytes must throw before anything is written, so the
                // flash from 0x3000 on stays all 0xFF.
                image.Write(0x3000, new byte[512 * 1000 + 1]);
                Assert.Throws<InvalidOperationException>(() => PV12Bench.BootProvider.UpdateFirmware(boot, image, 0, null));
                Assert.True(unit.Flash.Skip(0x3000).All(b => b == 0xFF));
            }
            finally
            {
                unit.Unplug();
            }
        }

        [Fact]
        public async Task ProductionWritesTheSerialNumberAndSignedGuid()
        {
            // The unit starts with no serial number, so the one read afterwards can only come from
            // the written config.
            PV12Unit unit = PV12Bench.NewUnit(serialNumber: null);
            unit.InBootloader = true;
            unit.Plug();
            try
            {
                PVCXBootDevice boot = await Ui.Until(() => PV12Bench.BootDevice(unit));
                var driver = (PVCXBootDriver)boot.GetDriver();
                using (var key = new RSACryptoServiceProvider(512))
                {
                    var config = new PVCXProductionConfig { SerialNumber = "CX778899" };
                    // The GUID is signed with the private half of a new 512-bit RSA key and
                    // checked with the public half only.
                    config.GenerateSignature(unit.Guid, key.ToXmlString(true));
                    Assert.True(config.CheckSignature(unit.Guid, config.SignedGuid, key.ToXmlString(false)));

                    Assert.Equal(DeviceResponse.OK, driver.WriteConfig(config));

                    Assert.Equal("CX778899", unit.SerialNumber);
                    // The unit keeps the first 32 bytes of the signature.
                    Assert.Equal(config.SignedGuid.Take(32), unit.SignedGuid);
                    // ToBinary followed by FromBinary at offset 0 must give back the serial
                    // number.
                    Assert.Equal("CX778899", PVCXProductionConfig.FromBinary(config.ToBinary(), 0).SerialNumber);
                }
            }
            finally
            {
                unit.Unplug();
            }
        }
    }
}
