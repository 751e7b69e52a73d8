/*
 * Tests the settings pages built from a PC5 DataFile. UserConfigAssembler turns sections of the
 * file parsed from RecordFileTests.Record into pages, a test edits them, and UserConfigDeassamble
 * writes them back into that same file. A third test builds a throttle page straight from a file
 * whose sensor voltage falls as the throttle opens.
 */
using System.Linq;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.RecordFiles;
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using Xunit;
using KeyCheck = DORLATIX.Devices.PC5.Configs.KeyGenerator.KeyGenerator;

namespace DORLATIX.Tests.PC5
{
    public class UserConfigTests
    {
        [Fact]
        public void SettingsPagesFromDataFileAndBack()
        {
            DataFile file = RecFileImporter.ParseRecordToDdat(RecordFileTests.Record());
            var pages = UserConfigAssembler.AssembleFromDataFile(file, null, null);
            // Only these two pages come from the record, in this order, so pages[0] is the accel
            // pump.
            Assert.Equal(new[] { "Accel Pump", "Rev X-tend" }, pages.Select(p => p.DisplayName).ToArray());

            var pump = (AccelPumpUserConfig)pages[0];
            Assert.True(pump.Enabled);
            Assert.Equal(20, pump.Duration);
            pump.Duration = 30;
            pump.Enabled = false;
            // Deassembly edits the file it is given and returns that same instance. The cleared
            // Enabled shows up as the feature table's AccelPump flag.
            Assert.Same(file, UserConfigDeassamble.DeassembleToDatafile(pages, file, null));
            Assert.Equal(30, ((AccelPump)file.GetConfigurationByName("Accel Pump")).Duration);
            Assert.False(file.GetConfigurationByType<FeatureAddressTable>().Flags.AccelPump);
        }

        [Fact]
        public void RevXtendRefusesTheKeyItIsGiven()
        {
            DataFile file = RecFileImporter.ParseRecordToDdat(RecordFileTests.Record());
            var page = UserConfigAssembler.AssembleFromDataFile(file, null, null).OfType<RevXtendUserConfig>().Single();
            Assert.Equal(9000, page.RevLimit);
            // RevExtendFlags is 1 in the record, yet the page starts disabled.
            Assert.False(page.Enabled);
            page.Enabled = true;
            page.RevExtendKey = "0123456789ABCDEF0123456789ABCDEF";
            UserConfigDeassamble.DeassembleToDatafile(new[] { (IUserConfiguration)page }.ToList(), file, file);

            // The flags follow the page, but the key unlocks nothing: the RPMs and the stored key stay.
            var revXtend = (RevXtend)file.GetConfigurationByName("Rev Xtend");
            Assert.True(file.GetConfigurationByType<FeatureAddressTable>().Flags.RevXtend);
            Assert.Equal(8500, revXtend.TakeoverRPM);
            Assert.Null(revXtend.FeatureKey);
            Assert.Equal(9000, ((RevLimiter)file.GetConfigurationByName("Rev Limiter")).RPM);
            // With 1234 as the first argument, this 32 hex digit key decodes to null text and no
            // bytes, matching the unchanged rev xtend section.
            Assert.Null(KeyCheck.Decode("1234", page.RevExtendKey));
            Assert.Empty(KeyCheck.DecodeToBytes("1234", page.RevExtendKey));
        }

        [Fact]
        public void FallingVoltageThrottleSensorKeepsItsEnds()
        {
            var tps = new Tps { NumTranslations = 2 };
            tps.TPSTranslation1.Voltage = 4.5f;
            tps.TPSTranslation2.Voltage = 0.5f;
            tps.TPSTranslation2.TPS = 100;
            var file = new DataFile();
            file.AddConfiguration(tps);
            var page = new ThrottlePositionUserConfig();
            page.DataFileToUserConfig(file);
            // Translation 2 holds 0.5 V at TPS 100, so the open end is the lower voltage; the page
            // does not reorder the ends by voltage.
            Assert.Equal(4.5f, page.ClosedVoltage);
            Assert.Equal(0.5f, page.OpenVoltage);
        }
    }
}
