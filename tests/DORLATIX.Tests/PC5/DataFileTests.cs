using System;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.Providers;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class DataFileTests
    {
        [Fact]
        public void DataFileWrittenToSimulatedUnitReadsBack()
        {
            // A factory image with serial SN1. Its Rev Limiter starts at 8000.
            BaseDevice unit = Units.Simulated(Units.FactoryImage(Guid.NewGuid(), "SN1"));
            DataFile file = unit.ReadDataFile();
            Assert.Equal(8000, ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM);

            ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM = 9100;
            ((IDataFileProvider)Units.PC5).WriteDataFile(unit, file, null);

            DataFile read = unit.ReadDataFile(true);
            Assert.Equal(9100, ((RevLimiter)read.GetConfigurationByName("Rev Limiter")).RPM);
            // Writing the data file leaves the serial the factory image set.
            Assert.Equal("SN1", ((Manufacturing)read.GetConfigurationByName("Manufacturing")).SerialNumber);
        }
    }
}
