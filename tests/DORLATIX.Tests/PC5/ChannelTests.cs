/*
 * Tests that a simulated PC5 unit plugged into USB publishes its live channels to the
 * ChannelManager, and that its driver keeps a negative signed-byte channel value negative. Each
 * test unplugs the unit in a finally block.
 */
using System;
using DORLATIX.Channels;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class ChannelTests
    {
        [Fact]
        public void LiveChannelsOfAUnitReachTheChannelManager()
        {
            // The provider is created only for its side effects; its reference is dropped at once.
            new PC5ChannelProvider();
            var unit = Units.Unit(BoardID.PC5);
            // The unit's channel values are set before it is plugged in, so the first samples
            // already carry them.
            unit.SetChannel((byte)DeviceChannelID.EngineRPM, 3500);
            unit.SetChannel((byte)DeviceChannelID.SystemFlags, 0x20);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                var rpm = new ChannelID(SourceTypeID.PC5, device.ID.Index, (uint)DeviceChannelID.EngineRPM);
                var flags = new ChannelID(SourceTypeID.PC5, device.ID.Index, (uint)DeviceChannelID.SystemFlags);
                var revLimit = new ChannelID(SourceTypeID.PC5, device.ID.Index, (uint)DeviceChannelID.SysFlagsRevLimit);
                Assert.Equal("Engine RPM", ChannelManager.GetAvailableChannel(rpm).Info.Name);

                // Engine RPM is always sampled; the system flags only once a lease asks for them.
                Guid lease = ChannelManager.CreateLease(false);
                // The flags channel is activated through a lease and deactivated again with that
                // same lease before the test ends.
                ChannelManager.Activate(lease, flags);
                Assert.Equal(3500, Latest(rpm));
                // The test expects the rev-limit flag channel to read 1 for the flags value set
                // above.
                Assert.Equal(1, Latest(revLimit));
                ChannelManager.Deactivate(lease, flags);
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        [Fact]
        public void NegativeSignedByteChannelStaysNegative()
        {
            var unit = Units.Unit(BoardID.PC5);
            unit.SetChannel((byte)DeviceChannelID.Integrator0, -3);
            unit.PlugUsb();
            try
            {
                PC5Device device = Units.Connected<PC5Device, BaseMainUsbDriver>(unit.Guid);
                var driver = (BaseMainUsbDriver)device.GetDriver();
                // -3 is read back as -3f, not as its unsigned byte value.
                Assert.Equal(-3f, driver.GetChannelStatus(new[] { DeviceChannelID.Integrator0 })[0].Value);
            }
            finally
            {
                unit.UnplugUsb();
            }
        }

        /// <summary>
        /// Waits until the channel has a sample, then returns its raw value before any conversion.
        /// </summary>
        static double Latest(ChannelID id) => Units.WaitFor(() => ChannelManager.GetChannelLatestSample(id)).UnconvertedValue;
    }
}
