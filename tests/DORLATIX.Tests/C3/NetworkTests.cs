/*
 * Checks C3DevicePC5Net, the single device that a connected PC5 and SFM form. The tests cover its
 * channel value provider, its serial number, which fuel channels it offers and its engine speed,
 * which is taken from the PC5. The network is gone once the SFM is unplugged. A second test shows
 * that disposing the network's channel value provider deactivates the PC5 channel it had
 * activated. Units are unplugged in finally, even when one of them was already unplugged in the
 * body.
 */
using System;
using System.Linq;
using System.Threading;
using DORLATIX.Channels;
using DORLATIX.Devices;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.C3;
using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using Xunit;

namespace DORLATIX.Tests.C3
{
    [Collection("C3 networks")]
    public class NetworkTests
    {
        [Fact]
        public void NetworkedUnitsMakeOneC3Device()
        {
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2);
            // Set before plugging in, so the value is there from the network's first sample.
            pc5.SetChannel((byte)DeviceChannelID.EngineRPM, 4200);
            pc5.PlugUsb();
            sfm.PlugUsb();
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice);

                Assert.IsType<PC5NetChannelValueProvider>(network.ChannelValueProvider);
                Assert.Equal(((DeviceInfo)pc5Device.GetInfo()).SerialNumber, ((DeviceInfo)network.GetInfo()).SerialNumber);
                // Fuel channels for the PC5's two cylinders and the SFM's secondary injectors.
                var source = (SourceTypeID)network.ID.Type;
                // Each unit has two cylinders, so the channel list has channels for cylinder 2 but
                // none for cylinder 3.
                var channels = ChannelManager.GetAvailibleChannelIDs(source).Select(c => (PC5NetChannelID)c.SourceChannel).ToArray();
                Assert.Contains(PC5NetChannelID.Cylinder2PrimaryInjectorDuty, channels);
                Assert.Contains(PC5NetChannelID.Cylinder2SecondaryInjectorDuty, channels);
                Assert.DoesNotContain(PC5NetChannelID.Cylinder3PrimaryInjectorDuty, channels);
                // The PC5's engine speed is the network's.
                var rpm = new ChannelID(source, network.ID.Index, (uint)PC5NetChannelID.EngineRPM);
                // WaitFor keeps polling while no sample exists (null).
                Networks.WaitFor(() => ChannelManager.GetChannelLatestSample(rpm));
                Assert.Equal(4200, ChannelManager.GetChannelLatestSample(rpm).UnconvertedValue);

                sfm.UnplugUsb();
                // The probe gives a non-null string only once the network's ID is no longer
                // connected; losing one contributor is enough.
                Networks.WaitFor(() => DeviceService.IsDeviceConnected(network.ID) ? null : "gone");
            }
            finally
            {
                pc5.UnplugUsb();
                sfm.UnplugUsb();
            }
        }

        [Fact]
        public void DisposedNetworkNoLongerAsksItsUnitsForChannels()
        {
            var pc5 = Networks.Unit(BoardID.PC5, ProductID.PC5, CanID.PC5, 2, NetworkDeviceId.SFM);
            var sfm = Networks.Unit(BoardID.SFM, ProductID.SFM, CanID.SFM, 2);
            pc5.PlugUsb();
            sfm.PlugUsb();
            // The lease holds the activation of the network's RPM channel and is released in
            // finally.
            Guid lease = ChannelManager.CreateLease(false);
            try
            {
                PC5Device pc5Device = Networks.Connected<PC5Device, BaseMainUsbDriver>(pc5);
                SFMDevice sfmDevice = Networks.Connected<SFMDevice, BaseMainUsbDriver>(sfm);
                C3DevicePC5Net network = Networks.Network<C3DevicePC5Net>(pc5Device, sfmDevice);
                // Activating the network's RPM makes its provider activate the PC5's own
                // EngineRPM. The wait confirms that this has happened before the provider is
                // disposed.
                ChannelManager.Activate(lease, new ChannelID((SourceTypeID)network.ID.Type, network.ID.Index, (uint)PC5NetChannelID.EngineRPM));
                var unitRpm = new ChannelID((SourceTypeID)pc5Device.ID.Type, pc5Device.ID.Index, (uint)DeviceChannelID.EngineRPM);
                Networks.WaitFor(() => ChannelManager.IsActivated(unitRpm) ? "asked" : null);

                network.ChannelValueProvider.Dispose();
                // There is no wait here, so Dispose must deactivate the unit's channel before it
                // returns.
                Assert.False(ChannelManager.IsActivated(unitRpm));
            }
            finally
            {
                ChannelManager.ReleaseLease(lease);
                pc5.UnplugUsb();
                sfm.UnplugUsb();
            }
        }
    }
}
