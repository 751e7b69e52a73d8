using System.Linq;
using System.Reflection;
using DORLATIX.Channels;
using DORLATIX.DevicePortal;
using DORLATIX.Devices;
using DORLATIX.Devices.PC5.C3;
using Xunit;

namespace DORLATIX.Tests.C3
{
    public class DeviceListTests
    {
        [Fact]
        public void PortalListsTheC3DeviceTypesPairedWithTheirUnits()
        {
            var networks = C3Portal.GetAllC3Devices();
            var units = C3Portal.GetAllAssociatedDevices();
            // Every C3 device class is listed once; the list at the same place names its unit.
            var classes = typeof(C3Device).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(C3Device)))
                .Select(t => (SourceTypeID)t.GetCustomAttribute<DeviceTypeID>().ID).ToArray();
            Assert.Equal(classes.OrderBy(t => t), networks.OrderBy(t => t));
            Assert.Equal(networks.Count, units.Count);
            Assert.Equal(SourceTypeID.PC5, units[networks.IndexOf((SourceTypeID)999)]);
            Assert.Equal(SourceTypeID.DFC5, units[networks.IndexOf(SourceTypeID.C3DeviceDFC5)]);
            Assert.Equal(C3Portal.GetPC5TypeC3Devices().Concat(C3Portal.GetDFC5TypeC3Devices()), networks);
            // SFM and ignition units join PC5-type networks; the PC6 family is among the units.
            Assert.Empty(C3Portal.GetAssociatedSFMTypeDevices().Concat(C3Portal.GetAssociatedIGNTypeDevices()).Except(C3Devices.GetPC5TypeContributors()));
            Assert.Empty(C3Portal.GetPC6TypeDevices().Except(units));
            // Each call gives a new list.
            C3Portal.GetAllC3Devices().Clear();
            Assert.Equal(20, C3Portal.GetAllC3Devices().Count);
        }
    }
}
