/*
 * Checks the PC5 record-file path: RecFileImporter reads text records of key=value lines into
 * PcDbRecord objects keyed by part number, RecFileExporter writes them back, and ParseRecordToDdat
 * turns one record into a DataFile of PC5 configuration sections. Record builds the factory record
 * that UserConfigTests also parses, so changing its values changes both test classes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.RecordFiles;
using DORLATIX.Devices.PC5.Devices;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class RecordFileTests
    {
        /// <summary>
        /// Each call makes a new temporary file with one line per argument, and the test that asks
        /// for it deletes it.
        /// </summary>
        static string WriteFile(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>A factory record for a PC5 with the accel pump, rev limiter and rev x-tend.</summary>
        internal static PcDbRecord Record()
        {
            var record = new PcDbRecord("15-0001", "Test unit");
            record.values["BoardID"] = "1";
            record.values["FeatureFlags"] = "11"; // map switch (bit 0) and accel pump (bit 4)
            record.values["AccelPumpMode"] = "0";
            record.values["AccelPumpTriggerRoc"] = "12.5";
            record.values["AccelPumpNumRevs"] = "20";
            record.values["AccelPumpAdjustment"] = "-5";
            record.values["RevLimitRpm"] = "9000";
            record.values["RevExtendFlags"] = "1";
            record.values["RevExtendTakeoverRpm"] = "8500";
            record.values["MapFileNames"] = "base.pvm,race.pvm";
            return record;
        }

        [Fact]
        public void ImportAndExportPartNumberRecords()
        {
            // Three cases in one file: text before the first PartNumber line is skipped, 15-0002
            // gets no End Record before 15-0003 begins and so is dropped, and BoardID appears
            // twice in 15-0001 (1, then 3).
            string path = WriteFile("junk before any record",
                "PartNumber=15-0001", "Description=First", "BoardID=1", "MapFileNames=a.pvm,b.pvm", "BoardID=3", "End Record", "",
                "PartNumber=15-0002", "Description=Cut off by the next part number",
                "PartNumber=15-0003", "Description=Third", "AccelPumpMode=0", "End Record");
            var records = new Dictionary<string, PcDbRecord>();
            RecFileImporter.OpenPcDbFile(path, records);
            Assert.Equal(new[] { "15-0001", "15-0003" }, records.Keys.ToArray());
            Assert.Equal("First", records["15-0001"].Description);
            Assert.Equal("1", records["15-0001"].values["BoardID"]); // the first of a repeated key wins

            string saved = Path.GetTempFileName();
            // Round trip: reopening the saved file must give back the same part numbers, the same
            // values for 15-0001 and the description of 15-0003.
            RecFileExporter.SavePcDbFile(saved, records);
            var again = new Dictionary<string, PcDbRecord>();
            RecFileImporter.OpenPcDbFile(saved, again);
            Assert.Equal(records.Keys, again.Keys);
            Assert.Equal(records["15-0001"].values, again["15-0001"].values);
            Assert.Equal("Third", again["15-0003"].Description);
            File.Delete(path);
            File.Delete(saved);
        }

        [Fact]
        public void FactoryDataFileFromRecord()
        {
            PcDbRecord record = Record();
            Assert.Equal(new[] { "base.pvm", "race.pvm" }, RecFileImporter.GetMapFileNames(record));
            // A record with no MapFileNames key gives null, not an empty array.
            Assert.Null(RecFileImporter.GetMapFileNames(new PcDbRecord()));

            DataFile file = RecFileImporter.ParseRecordToDdat(record);
            Assert.Equal(typeof(PC5Device).AssemblyQualifiedName, file.DeviceName);
            Assert.Equal("15-0001", file.GetConfigurationByType<Manufacturing>().PartNumber);
            var pump = (AccelPump)file.GetConfigurationByName("Accel Pump");
            // The record's AccelPumpTriggerRoc 12.5 and AccelPumpAdjustment -5 arrive as the
            // section's float and signed byte.
            Assert.Equal(12.5f, pump.RateOfChangeTrigger);
            Assert.Equal((sbyte)-5, pump.Adjustment);
            Assert.Null(file.GetConfigurationByName("VR")); // no VR keys, no VR section
            Assert.Equal(8500, ((RevXtend)file.GetConfigurationByName("Rev Xtend")).TakeoverRPM);

            // The feature sections are packed one after another behind the fram and feature tables.
            var fram = file.GetConfigurationByType<FramAddressTable>();
            var features = file.GetConfigurationByType<FeatureAddressTable>();
            // The asserted layout from 0x6800 is the fram table, then the feature table, then the
            // rev limiter, rev xtend and accel pump sections in that order, 18 and 45 bytes apart.
            // The quick shifter, which the record does not set up, gets address 0.
            Assert.Equal(0x6800u + fram.Size, fram.FeatureAddressTableConfigurationAddress);
            Assert.Equal(fram.FeatureAddressTableConfigurationAddress + features.Size, features.RevLimiterConfigurationAddress);
            Assert.Equal(features.RevLimiterConfigurationAddress + 18, features.RevXtendConfigurationAddress);
            Assert.Equal(features.RevXtendConfigurationAddress + 45, features.AccelPumpConfigurationAddress);
            Assert.Equal(0u, features.QuickShifterConfigurationAddress);
        }
    }
}
