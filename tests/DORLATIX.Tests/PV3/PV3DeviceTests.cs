/*
 * Runs PV3 devices end to end against simulated PV3Unit objects from PV3Bench: a unit is plugged
 * in, the connected PV3Device is awaited, one feature is exercised (connection, identity, pairing
 * and unlock keys, channel upload, screen capture, diagnostic log, production info), and most
 * tests unplug in a finally block so a failed assertion leaves no unit attached. ResponseBuilder
 * is tested on its own by feeding it raw packets, without a unit or Ui.Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Devices;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PV3;
using DORLATIX.Suite.Shared.SharedForms;
using DZX.Devices.USB.Units;
using Xunit;

namespace DORLATIX.Tests.PV3
{
    public class PV3DeviceTests
    {
        [Fact]
        public void ArrivalConnectsAPV3DeviceAndRemovalDisconnectsIt()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                PV3Device device = await PV3Bench.Plug(unit);
                // The service's single connected PV3 device is the very instance Plug returned.
                Assert.Same(device, DeviceService.GetConnectedDevice<PV3Device>());
                Assert.Equal(DeviceType.PV3, device.ID.Type);

                // Unplugging takes effect before Unplug returns: the next two checks run with no
                // wait.
                unit.Unplug();
                Assert.False(device.Connected);
                Assert.Null(DeviceService.GetConnectedDevice<PV3Device>());
            });
        }

        [Fact]
        public void UnitThatGivesNoGuidIsNotConnected()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                // With AnswersGuid off, the unit never answers a GUID read.
                unit.AnswersGuid = false;
                unit.Plug();
                // The device is searched for by serial number because no GUID is ever read; the
                // limit of 7 passed to Ui.Until leaves room for the four one-second reads to run
                // out before the wait fails with TimeoutException.
                try
                {
                    // All four GUID reads time out (a second each); no device is added for the unit.
                    await Assert.ThrowsAsync<TimeoutException>(() => Ui.Until(() => DeviceService.GetConnectedDevices().OfType<PV3Device>()
                        .FirstOrDefault(d => d.DeviceSerialNumber == unit.SerialNumber), 7));
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void IdentityIsReadFromTheUnit()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                PV3Device device = await PV3Bench.Plug(unit);
                try
                {
                    Assert.Equal(unit.SerialNumber, await device.ReadSerialNumber());
                    Assert.Equal("76-100", await device.ReadStockcode());
                    // GetInfo's result is cast to PV3DeviceInfo to reach the serial, firmware
                    // version, GUID and image.
                    var info = (PV3DeviceInfo)device.GetInfo();
                    Assert.Equal(unit.SerialNumber, info.SerialNumber);
                    Assert.Equal(new Version(1, 2, 3, 4), info.FirmwareVersion);
                    Assert.Equal(unit.Guid, info.Guid);
                    Assert.Equal(48, info.Image.Width);
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void PairingFollowsTheConnectedEcuAndUnlockKeysAreRefused()
        {
            Ui.Run(async () =>
            {
                PV3Vehicle vehicle = PV3Bench.NewVehicle();
                PV3Unit unit = PV3Bench.NewUnit(vehicle);
                PV3Device device = await PV3Bench.Plug(unit);
                try
                {
                    // A freshly made unit starts unpaired, with an empty VIN.
                    Assert.Equal("", (await device.GetPairedVehicle()).Vin);
                    await device.PairToConnectedVehicle();
                    PairedVehicle paired = await device.GetPairedVehicle();
                    Assert.Equal(vehicle.Vin, paired.Vin);
                    Assert.Equal(vehicle.EcuSerialNumber, paired.EcuSerialNumber);

                    // The pair's details may change for the same ECU only.
                    Assert.Equal(PV3CommandResult.OK, await device.LockPairInfo("5HD1NEWVIN0000001", vehicle.EcuSerialNumber, "TC-0043", "CK-7"));
                    // A different ECU serial is refused with this result code rather than an
                    // exception.
                    Assert.Equal(PV3CommandResult.ERR_ADULTERY, await device.LockPairInfo("OTHER", "ECU99999", "TC-0043", "CK-7"));

                    // Unmarrying and factory reset take a key bought for the seed: the unit refuses every key.
                    Assert.Equal(16, (await device.GetSeed()).Length);
                    // Keys are sent as base64 strings; a refused key surfaces as DriverException,
                    // and its message names the result code.
                    var refused = await Assert.ThrowsAsync<DriverException>(() => device.SendUnmarriageKey(Convert.ToBase64String(new byte[16])));
                    Assert.Contains(nameof(PV3CommandResult.ERR_INVALID_UNLOCK_KEY), refused.Message);
                    Assert.Equal(16, (await device.GetFactoryResetSeed()).Length);
                    refused = await Assert.ThrowsAsync<DriverException>(() => device.FactoryResetDevice(Convert.ToBase64String(new byte[16])));
                    Assert.Contains(nameof(PV3CommandResult.SW_ERROR_INVALID_FACTORYRESET_KEY), refused.Message);
                    // Neither refused key undid the pairing: the VIN set by LockPairInfo is still
                    // there.
                    Assert.Equal("5HD1NEWVIN0000001", (await device.GetPairedVehicle()).Vin);
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void ChannelSelectionIsUploaded()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                PV3Device device = await PV3Bench.Plug(unit);
                try
                {
                    var selection = new byte[] { 10, 0, 0, 0, 11, 0, 0, 0 };
                    await device.SetChannels("TC-0042", selection);
                    Assert.Equal("TC-0042", unit.ChannelSelectionTuneCompat);
                    // The unit's selection buffer can be longer than what was sent, so only its
                    // first selection.Length bytes are compared.
                    Assert.Equal(selection, unit.ChannelSelection.Take(selection.Length));
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void ScreenCaptureGivesTheUnitsScreen()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                // The screen is stored row by row, so row * ScreenWidth + column sets the pixel
                // that GetPixel(10, 20) reads below.
                unit.Screen[20 * PV3Unit.ScreenWidth + 10] = 0xF800; // red, RGB565
                PV3Device device = await PV3Bench.Plug(unit);
                try
                {
                    Task<Bitmap> capture = device.RequestSceenCapture();
                    // Type.GetType("Mono.Runtime") gives a non-null type only when running on
                    // Mono.
                    if (Type.GetType("Mono.Runtime") != null)
                    {
                        // The whole screen arrives, but libgdiplus cannot draw a 16-bit RGB565
                        // bitmap: on Mono the capture's run ends at the copy into a new Bitmap.
                        await Assert.ThrowsAsync<OutOfMemoryException>(() => capture);
                        return;
                    }
                    using (Bitmap shot = await capture)
                    {
                        Assert.Equal(new Size(320, 240), shot.Size);
                        Color red = shot.GetPixel(10, 20);
                        // Red is checked as above 240 rather than equal to 255, which allows more
                        // than one way of widening the 5-bit red channel to 8 bits.
                        Assert.True(red.R > 240 && red.G == 0 && red.B == 0, red.ToString());
                        // The neighbouring pixel was never written and reads as black, so only the
                        // one set pixel changed.
                        Assert.Equal(Color.Black.ToArgb(), shot.GetPixel(11, 20).ToArgb());
                    }
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void DiagnosticMessagesFormShowsTheUnitsLog()
        {
            Ui.Run(async () =>
            {
                // The form is shown before the unit is plugged in, so the connection is already
                // logged when the text is checked below.
                var form = new FormPv3DiagMessages();
                form.Show();
                TextBox text = form.Controls.OfType<TextBox>().Single();
                PV3Unit unit = PV3Bench.NewUnit();
                await PV3Bench.Plug(unit);
                try
                {
                    unit.Log("OBD: ECU answered");
                    // Log lines arrive asynchronously, so the test polls until the prefixed
                    // message appears.
                    await Ui.Until(() => text.Text.Contains("PV3 Message: OBD: ECU answered"));
                    Assert.Contains("[PV3 CONNECTED]", text.Text);
                }
                finally
                {
                    unit.Unplug();
                }
                // The wait runs after the finally block has unplugged the unit, so the disconnect
                // line is seen before the form closes.
                await Ui.Until(() => text.Text.Contains("[PV3 DISCONNECTED]"));
                form.Close();
            });
        }

        [Fact]
        public void LightDriverMadeOnAUsbDeviceRaisesTheUnitsLog()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                await PV3Bench.Plug(unit);
                try
                {
                    // Single fails if none or more than one attached path contains the unit's
                    // serial number.
                    string path = PV3USBLightDriver.GetAttachedDevicePaths().Single(p => p.Contains(unit.SerialNumber));
                    // A separate light driver is built on a new USBDevice and given the path
                    // before Connect is called.
                    using (var driver = new PV3USBLightDriver(new DZX.Devices.USB.USBDevice()) { Path = path })
                    {
                        string logged = null;
                        driver.LogMessageReceived += (s, e) => logged = e.Message;
                        driver.Connect();
                        unit.Log("OBD: ECU answered");
                        // Ui.Until waits until the handler has set logged to a non-null value.
                        await Ui.Until(() => logged);
                        Assert.Equal("OBD: ECU answered", logged);
                    }
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }

        [Fact]
        public void ResponseBuilderJoinsAMessagesPacketsInOrder()
        {
            var messages = new List<Pv3Message>();
            var builder = new ResponseBuilder();
            builder.MessageReceived += (s, e) => messages.Add(e.Message);
            builder.ProcessMessage(new byte[] { 0x21, 0xF0, 2 }, DateTime.Now); // two packets follow, 1-byte index
            // A packet with a different first byte arrives while the message is still open; it is
            // not taken (false), and the assembly carries on.
            Assert.False(builder.ProcessMessage(new byte[] { 0x17, 0, 0, 9 }, DateTime.Now));
            builder.ProcessMessage(new byte[] { 0x21, 0, 0, 1, 2 }, DateTime.Now);
            // The third byte is the packet index: index 0 brings 1 and 2 and index 1 brings 3,
            // which join in order into {1, 2, 3}.
            builder.ProcessMessage(new byte[] { 0x21, 0, 1, 3 }, DateTime.Now);
            Assert.Equal(ResponseBuilder.ResponseDecoderState.Completed, builder.State);
            Assert.Equal(PV3USBCommand.TransmitBlob, messages.Single().Command);
            Assert.Equal(new byte[] { 1, 2, 3 }, messages[0].Data);

            var gap = new ResponseBuilder();
            gap.ProcessMessage(new byte[] { 0x21, 0xF0, 2 }, DateTime.Now);
            // Index 1 arrives while index 0 is still expected, so the builder ends in Err instead
            // of Completed.
            gap.ProcessMessage(new byte[] { 0x21, 0, 1, 3 }, DateTime.Now);
            Assert.Equal(ResponseBuilder.ResponseDecoderState.Err, gap.State);
        }

        [Fact]
        public void ProductionInfoIsWrittenOnce()
        {
            Ui.Run(async () =>
            {
                PV3Unit unit = PV3Bench.NewUnit();
                PV3Device device = await PV3Bench.Plug(unit);
                try
                {
                    // WriteProductionInfo is on PV3USBDriver, so the device's driver is cast to
                    // reach it.
                    var driver = (PV3USBDriver)device.GetDriver();
                    // 507 bytes with their 3-byte header fill one 510-byte packet (the count once added a second one of negative size).
                    byte[] record = Enumerable.Range(0, 507).Select(i => (byte)i).ToArray();
                    await driver.WriteProductionInfo(record);
                    // The unit holds exactly the bytes that were sent.
                    Assert.Equal(record, unit.ProductionInfo);
                    // A second write is refused because the unit already has production info, and
                    // the error message names the result code.
                    var refused = await Assert.ThrowsAsync<DriverException>(() => driver.WriteProductionInfo(new byte[] { 9 }));
                    Assert.Contains(nameof(PV3CommandResult.SW_ERROR_SERIAL_EXISTS), refused.Message);
                }
                finally
                {
                    unit.Unplug();
                }
            });
        }
    }
}
