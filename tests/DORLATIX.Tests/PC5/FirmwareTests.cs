/*
 * Tests that a firmware image sent to a USB PC5 through the provider is written to flash with
 * progress reported, and that an update over CAN throws an error whose message names CAN.
 */
using System.Linq;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using DORLATIX.Devices.Providers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class FirmwareTests
    {
        [Fact]
        public void FirmwareImageIsWrittenThroughTheBootProgram()
        {
            var unit = Units.Unit(BoardID.PC5);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                // 0x9000 bytes whose value is i * 7 wrapped to a byte, so a shifted or truncated
                // write would show up.
                byte[] application = Enumerable.Range(0, 0x9000).Select(i => (byte)(i * 7)).ToArray();
                var image = new MemoryImage();
                image.Write(0x28000, application);
                var progress = new System.Collections.Generic.List<int>();

                // The progress callback records each percentage, so the test can check that
                // progress was reported.
                Assert.True(((IUpdatableDeviceProvider)Units.PC5).UpdateFirmware(device, image, (int)Encryption.None, (p, m) => progress.Add(p)));

                // The unit reconnects after the update, so the test waits for the device before
                // reading memory.
                Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                Assert.Equal(application, unit.Read(0x28000, application.Length));
                // The image ends at 0x28000 + 0x9000 = 0x31000; the next 0x7000 bytes are expected
                // to read 0xFF, erased and not written.
                Assert.Equal(Enumerable.Repeat((byte)0xFF, 0x7000), unit.Read(0x31000, 0x7000));
                Assert.NotEmpty(progress);
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void FirmwareUpdateOverCanIsRefused()
        {
            var unit = Units.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM);
            var bus = new UnitCanBus("STANDIN-CAN3\\PORT0");
            bus.Attach(unit);
            DORLATIX.Devices.Comms.CommsService.Install(bus);
            try
            {
                SFMDevice device = Units.Connected<SFMDevice, BaseCanDriver>(unit.Guid);
                // Only an exception is expected here, so an empty image and a null progress
                // callback are enough.
                var error = Assert.ThrowsAny<System.Exception>(() => ((IUpdatableDeviceProvider)Units.SFM).UpdateFirmware(device, new MemoryImage(), (int)Encryption.None, null));
                Assert.Contains("CAN", error.Message);
            }
            finally
            {
                bus.Detach(unit);
                DORLATIX.Devices.Comms.CommsService.Uninstall(bus);
            }
        }
    }
}
