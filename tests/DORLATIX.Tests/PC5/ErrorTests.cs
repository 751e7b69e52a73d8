/*
 * Tests that a PC5's active errors are read with their display name, code, severity, timestamp and
 * description, and that clearing them empties both the unit and the next read.
 */
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class ErrorTests
    {
        [Fact]
        public void ActiveErrorsAreReadDescribedAndCleared()
        {
            var unit = Units.Unit(BoardID.PC5);
            // Each error is added with a timestamp of 2500 or 4000; the asserts below expect 2500
            // to read back as 2.5.
            unit.AddError(0x80000003, 2500);
            unit.AddError(0x00000009, 4000);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                PC5FamilyDeviceErrorInfo active = device.GetDeviceActiveErrors();
                Assert.Equal("Power Commander 5", active.DisplayName);
                Assert.Equal(2, active.Errors.Length);
                // The last entry the unit reports comes first.
                Assert.Equal(9u, active.Errors[0].ErrorCode);
                Assert.Equal("Low", active.Errors[0].Severity);
                // The test expects 0x80000003 to read back as code 3 with severity High, and 9 as
                // code 9 with severity Low.
                Assert.Equal(3u, active.Errors[1].ErrorCode);
                Assert.Equal("High", active.Errors[1].Severity);
                Assert.Equal(2.5f, active.Errors[1].Timestamp);
                Assert.Equal("System Configuration - Invalid Address", active.Errors[1].Description);

                Assert.True(device.ClearErrors());
                // Clearing reaches the simulated unit itself, not just the device's view of it.
                Assert.Equal(0, unit.ErrorCount);
                Assert.Empty(device.GetDeviceActiveErrors().Errors);
            }
            finally
            {
                unit.UnplugUsb();
            }
        }
    }
}
