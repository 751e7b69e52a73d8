/*
 * Tests how device providers find simulated units: over USB, on an installed CAN bus, moving from
 * CAN to USB, and on a CAN bus reached only through a USB unit. Every test waits for the connected
 * device through Units.Connected, checks it against DeviceService, and removes its bus or unplugs
 * its unit in a finally block.
 */
using System;
using System.Linq;
using DORLATIX.Devices;
using DORLATIX.Devices.Comms;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Devices.PC5.Units;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class DiscoveryTests
    {
        [Fact]
        public void UnitPluggedIntoUsbIsConnectedByItsProvider()
        {
            var unit = Units.Unit(BoardID.PC5);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                // The service hands back the very instance that was connected, not a copy.
                Assert.Same(device, DeviceService.GetDevice(device.ID));
                // Reading the data file proves the device answers real requests; the test expects
                // the Rev Limiter configuration to hold 8000 rpm.
                Assert.Equal(8000, ((DORLATIX.Devices.PC5.Configs.RevLimiter)device.ReadDataFile().GetConfigurationByName("Rev Limiter")).RPM);

                unit.UnplugUsb();
                // After unplugging, the device's ID no longer appears among the connected devices.
                Assert.DoesNotContain(device.ID, DeviceService.GetConnected());
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void UnitOnCanIsFoundByThePolledFamilyProvider()
        {
            var unit = Units.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM);
            // Each test names its bus differently, so buses installed in the shared CommsService
            // do not clash.
            var bus = new UnitCanBus("STANDIN-CAN\\PORT0");
            bus.Attach(unit);
            CommsService.Install(bus);
            try
            {
                SFMDevice device = Units.Connected<SFMDevice, BaseCanDriver>(unit.Guid);
                Assert.Same(device, DeviceService.GetDevice(device.ID));
                Assert.Equal(unit.BoardId, (int)device.ReadSystemBootInfo().BoardID);
            }
            finally
            {
                bus.Detach(unit);
                CommsService.Uninstall(bus);
            }
        }

        [Fact]
        public void UnitSeenOnCanMovesToUsbWhenPluggedIn()
        {
            var unit = Units.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM);
            var bus = new UnitCanBus("STANDIN-CAN2\\PORT0");
            bus.Attach(unit);
            CommsService.Install(bus);
            try
            {
                SFMDevice onCan = Units.Connected<SFMDevice, BaseCanDriver>(unit.Guid);
                unit.PlugUsb();
                SFMDevice onUsb = Units.Connected<SFMDevice, BaseMainUsbDriver>(unit.Guid);
                // The unit keeps one device object when it moves from CAN to USB.
                Assert.Same(onCan, onUsb);
                // That device then has exactly one driver, not a CAN driver and a USB driver
                // together.
                Assert.Single(onUsb.GetDrivers());
            }
            finally
            {
                unit.UnplugUsb();
                bus.Detach(unit);
                CommsService.Uninstall(bus);
            }
        }

        [Fact]
        public void UnitBehindAUsbUnitIsReachedThroughItsCanPass()
        {
            var pc5 = Units.Unit(BoardID.PC5);
            var sfm = Units.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM);
            // This bus is not installed in CommsService; the SFM can only be reached through the
            // PC5 on the same bus.
            var bus = new UnitCanBus("VEHICLE-BUS");
            bus.Attach(pc5);
            bus.Attach(sfm);
            pc5.PlugUsb();
            try
            {
                SFMDevice device = Units.Connected<SFMDevice, BaseCanDriver>(sfm.Guid);
                // The SFM's CAN driver communicates through a path that begins with the PC5's USB
                // path.
                Assert.StartsWith(pc5.UsbPath, ((BaseCanDriver)device.GetDriver()).Communication.Path);
                Assert.Equal(8000, ((DORLATIX.Devices.PC5.Configs.RevLimiter)device.ReadDataFile().GetConfigurationByName("Rev Limiter")).RPM);
            }
            finally
            {
                pc5.UnplugUsb();
                bus.Detach(sfm);
                bus.Detach(pc5);
            }
        }
    }
}
