/*
 * Plugs PV12 units in through PV12Bench and checks PV12Device calls against what each unit
 * answers. It covers device info, ECU identity, sending a tune file, seed and unmarriage key, the
 * jump to the bootloader, and the cases SendBinary refuses. Each test points the unit's Drive at
 * the root of the temp path's drive, and deletes the files it writes there before unplugging.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Devices.PV12;
using DORLATIX.Reflash.definition;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV12
{
    public class PV12DeviceTests
    {
        [Fact]
        public async Task DeviceCallsAreAnsweredByTheUnit()
        {
            PV12Unit unit = PV12Bench.NewUnit("CX104233");
            unit.Vehicle = new PV3Vehicle { TuneCompat = "TC-CX1", EcuModel = "ME17" };
            unit.Drive = Path.GetPathRoot(Path.GetTempPath());
            string tune = Path.Combine(unit.Drive, "PV12TUNE.BIN");
            PV12Device device = await PV12Bench.Plug(unit);
            try
            {
                var info = (PV12DeviceInfo)device.GetInfo();
                Assert.Equal("CX104233", info.SerialNumber);
                Assert.Equal(unit.Guid, info.Guid);
                Assert.Equal(new Version(2, 1, 0, 7), info.FirmwareVersion);
                Assert.Equal(new Version(1, 0, 0, 3), info.BootloaderVersion);
                Assert.Equal(48, info.Image.Width);
                Assert.Equal("CX104233", device.GetSerialNumber());
                // A second unit plugged in beside it shows its own serial number.
                PV12Unit other = PV12Bench.NewUnit("CXB20002");
                try { Assert.Equal("CXB20002", ((PV12DeviceInfo)(await PV12Bench.Plug(other)).GetInfo()).SerialNumber); }
                finally { other.Unplug(); }

                // The ECU is asked for its identity once OBD traffic is passed through.
                Assert.Equal(CommandResult.ERR_OBD_IO, device.GetConnectedEcuID(out EcuID none));
                // This is a mode 01 vehicle speed answer from 0x7E8. After it, GetConnectedEcuID
                // is polled until it returns OK, and it then gives the vehicle's tune compat.
                unit.PassThrough(0x7E8, 0x41, 0x0D, 0x20);
                EcuID id = null;
                await Ui.Until(() => device.GetConnectedEcuID(out id) == CommandResult.OK);
                Assert.Equal("TC-CX1", id.TuneCompat);

                File.WriteAllBytes(tune, new byte[] { 1, 2, 3, 4 });
                // The four bytes in the file end up as the vehicle's ECU image.
                Assert.Equal(CommandResult.OK, device.SendBinary(tune));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, unit.Vehicle.EcuImage);

                // The seed is 8 bytes, and GetSeedString gives Base64 text that also decodes to 8
                // bytes.
                Assert.Equal(CommandResult.OK, device.GetSeed(out byte[] seed));
                Assert.Equal(8, seed.Length);
                Assert.Equal(CommandResult.OK, device.GetSeedString(out string seedText));
                Assert.Equal(8, Convert.FromBase64String(seedText).Length);
                // Unmarrying is a licence check: the unit refuses every key.
                Assert.Equal(CommandResult.ERR_INVALID_UNLOCK_KEY, device.SendUnmarriageKey(Convert.ToBase64String(seed)));

                // After the jump, the application-side device disconnects and the unit shows up
                // again on its HID side in Bootloader mode.
                device.JumpToBoot();
                await Ui.Until(() => unit.InBootloader && !device.Connected);
                Assert.Equal(DORLATIX.Devices.Drivers.DeviceDriverMode.Bootloader, (await Ui.Until(() => PV12Bench.BootDevice(unit))).BootupMode);
            }
            finally
            {
                File.Delete(tune);
                unit.Unplug();
            }
        }

        [Fact]
        public async Task SendBinaryRefusesMissingFilesAndLongNames()
        {
            PV12Unit unit = PV12Bench.NewUnit();
            unit.Vehicle = new PV3Vehicle();
            unit.Drive = Path.GetPathRoot(Path.GetTempPath());
            string longName = Path.Combine(unit.Drive, "PV12LONGNAME.BIN");
            PV12Device device = await PV12Bench.Plug(unit);
            try
            {
                // A path that does not exist returns ERR_FILESYSTEM rather than throwing.
                Assert.Equal(CommandResult.ERR_FILESYSTEM, device.SendBinary(Path.Combine(unit.Drive, "NOSUCH.BIN")));
                File.WriteAllBytes(longName, new byte[1]);
                // An eight-character name (PV12TUNE.BIN in the first test) is accepted, while this
                // twelve-character one is refused with ERR_ARGUMENT.
                Assert.Equal(CommandResult.ERR_ARGUMENT, device.SendBinary(longName));
                // Only the description text of ERR_ADULTERY is checked here; no call in this test
                // returns it.
                Assert.Equal("This device is married to a different ECU.", CommandResult.ERR_ADULTERY.GetDescription());
            }
            finally
            {
                File.Delete(longName);
                unit.Unplug();
            }
        }
    }
}
