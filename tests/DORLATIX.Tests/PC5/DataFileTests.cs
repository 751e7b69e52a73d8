/*
 * Builds a simulated PC5 over a factory memory image, reads its data file, changes the rev limiter
 * RPM from 8000 to 9100, writes it back through the PC5 provider and rereads it, checking that the
 * new RPM and the manufacturing serial are both there. It then moves the rev limiter's address
 * into the feature address table and expects the write to be refused with an overlaps message,
 * leaving 9100 on the unit.
 */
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
            BaseDevice unit = Units.Simulated(Units.FactoryImage(Guid.NewGuid(), "SN1"));
            DataFile file = unit.ReadDataFile();
            Assert.Equal(8000, ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM);

            ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM = 9100;
            ((IDataFileProvider)Units.PC5).WriteDataFile(unit, file, null);

            DataFile read = unit.ReadDataFile(true);
            Assert.Equal(9100, ((RevLimiter)read.GetConfigurationByName("Rev Limiter")).RPM);
            Assert.Equal("SN1", ((Manufacturing)read.GetConfigurationByName("Manufacturing")).SerialNumber);

            // A block moved into another one (the rev limiter into the feature table) is refused, and nothing is written.
            var framTable = (FramAddressTable)read.GetConfigurationByName("Fram Address Table");
            ((FeatureAddressTable)read.GetConfigurationByName("Feature Address Table")).RevLimiterConfigurationAddress = framTable.FeatureAddressTableConfigurationAddress + 4;
            ((RevLimiter)read.GetConfigurationByName("Rev Limiter")).RPM = 9200;
            // ThrowsAny accepts any exception type; only the message is checked.
            Exception refused = Assert.ThrowsAny<Exception>(() => ((IDataFileProvider)Units.PC5).WriteDataFile(unit, read, null));
            Assert.Contains("overlaps", refused.Message);
            // Rereading from the unit shows the refused write left the earlier 9100 in place.
            Assert.Equal(9100, ((RevLimiter)unit.ReadDataFile(true).GetConfigurationByName("Rev Limiter")).RPM);
        }
    }
}
