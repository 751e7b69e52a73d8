using System;
using DORLATIX.Channels;
using DORLATIX.DevicePortal;
using DORLATIX.Devices;
using DORLATIX.Devices.DynoRT.CPU;
using Xunit;

namespace DORLATIX.Tests.Portal
{
    /// <summary>
    /// A dyno stand-in connected for the length of a test; disposing disconnects it (and its
    /// bootloader, if it was sent there).
    /// </summary>
    sealed class ConnectedDyno : IDisposable
    {
        public ConnectedDyno(Version firmware = null, Guid guid = default(Guid))
        {
            // Also runs DynoPortal's static constructor, which tracks the connection.
            Assert.False(DynoPortal.IsConnected());
            Device = new CPUDevice(0, guid);
            Driver = new CPUDriver(Device, firmware ?? new Version(1, 4));
            Device.InstallDriver(Driver);
        }

        public CPUDevice Device { get; }

        public CPUDriver Driver { get; }

        public ChannelID Channel(object number, SourceTypeID source = SourceTypeID.Dyno)
            => new ChannelID(source, Device.ID.Index, Convert.ToUInt32(number), ChannelTypeID.Scalar, ChannelID.LiveFileIndex);

        /// <summary>Feeds a sample to one of the dyno's channels, as the unit would.</summary>
        public void Post(object number, double value, SourceTypeID source = SourceTypeID.Dyno)
            => ChannelManager.AddChannelSample(Channel(number, source), new Sample(value, DateTime.Now));

        public void Dispose()
        {
            DeviceService.Connections.Close(Device.ID);
            DeviceService.Connections.Close(new DeviceID(DeviceTypeID.OFD3_BL, Device.ID.Index));
        }
    }
}
