/*
 * Tests that a USB PC5 reports its GUID, boot info and device info, and that a unit with an
 * invalid board ID can be given one and then comes back as a PC5.
 */
using System;
using DORLATIX.Devices;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class IdentityTests
    {
        [Fact]
        public void IdentityAndInfoAreReadFromTheUnit()
        {
            var unit = Units.Unit(BoardID.PC5);
            // Only the firmware version is set here; the bootloader version, model and map type
            // the asserts expect come from the simulated unit itself.
            unit.FirmwareVersion = new Version(5, 1, 0, 7);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                var (guid, bootInfo) = device.ReadDeviceInfo();
                Assert.Equal(unit.Guid, guid);
                Assert.Equal(BoardID.PC5, bootInfo.BoardID);

                var info = (PC5DeviceInfo)device.GetInfo();
                Assert.Equal("Power Commander 5", info.DisplayName);
                Assert.Equal("USB", info.Interface);
                Assert.Equal(new Version(5, 1, 0, 7), info.FirmwareVersion);
                Assert.Equal(new Version(1, 2, 3, 4), info.BootloaderVersion);
                // The serial number is "SN" followed by the first 8 hex digits of the unit's GUID.
                Assert.Equal("SN" + unit.Guid.ToString("N").Substring(0, 8), info.SerialNumber);
                Assert.Equal("PC5-TEST", info.Model);
                Assert.Equal(3, info.MapType);
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void MisconfiguredUnitGetsItsBoardIdAndComesBackAsItsKind()
        {
            var unit = Units.Unit(BoardID.Invalid);
            unit.PlugUsb();
            try
            {
                InvalidDevice invalid = Units.Connected<InvalidDevice, BaseMainUsbDriver>(unit.Guid);
                // SetBoardId is called on the InvalidDevice the unit first connects as.
                Assert.True(invalid.SetBoardId((byte)BoardID.PC5));

                // After the board ID is written, the unit connects again as a PC5 device.
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                Assert.Equal(BoardID.PC5, device.ReadSystemBootInfo().BoardID);
                // The InvalidDevice's ID no longer resolves to any device.
                Assert.Null(DeviceService.GetDevice(invalid.ID));
            }
            finally
            {
                unit.UnplugUsb();
            }
        }
    }
}
