/*
 * Checks PC5 configuration blocks against byte images built by hand: each block is decoded with
 * DeserializeBinary, inspected through properties or the string-keyed GetValue, and re-encoded
 * with SerializeBinary for a byte-for-byte comparison. It also covers the feature table's size
 * rules, comparison by written bytes, deep cloning of a data file, float round-trips and reading
 * an older, shorter engine-temperature record.
 */
using System;
using System.Linq;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.PC5.Configs;
using Xunit;

namespace DORLATIX.Tests.PC5
{
    public class ConfigBlockTests
    {
        /// <summary>
        /// Packs word i at byte offset i × 4 in BitConverter's byte order; for example, Words(1, 7)
        /// gives 8 bytes with 1 in bytes 0–3 and 7 in bytes 4–7.
        /// </summary>
        static byte[] Words(params uint[] words)
        {
            var data = new byte[words.Length * 4];
            for (int i = 0; i < words.Length; i++)
                BitConverter.GetBytes(words[i]).CopyTo(data, i * 4);
            return data;
        }

        [Fact]
        public void BootInfoAndFeatureTableDecodeAndEncode()
        {
            // Board PC5, hardware 7, bootloader bytes 04 03 02 01 (= 1.2.3.4), sizes, three addresses.
            byte[] boot = Words(1, 7, 0x01020304, 0x40000, 0x2000, 0x6000, 0x8800, 0x3FFFF);
            var info = new SystemBootInfo();
            info.DeserializeBinary(boot);
            Assert.Equal(BoardID.PC5, info.BoardID);
            Assert.Equal(new Version(1, 2, 3, 4), info.BootloaderVersion);
            Assert.Equal(0x8800, info.MainAppStartAddress);
            // Re-encoding must reproduce the input exactly, so no field may be dropped or moved.
            Assert.Equal(boot, info.SerializeBinary());

            // Size 44, flags Rev X-tend (bit 3) and Auto Tune (bit 6), then eight addresses.
            byte[] features = Words(44, 0x48, 0x6900, 0x6910, 0x6920, 0x6930, 0x6940, 0x6950, 0x6960, 0x6970, 0x6980);
            var table = new FeatureAddressTable();
            table.DeserializeBinary(features);
            // Flags is a nested group reached through GetValue by name; its bits are read and set
            // the same way.
            var flags = (FeatureFlags)table.GetValue("Flags");
            Assert.True((bool)flags.GetValue("RevXtend"));
            Assert.False((bool)flags.GetValue("MapSwitch"));
            Assert.Equal(0x6970u, table.LaunchControlConfigurationAddress); // stored before speed limiter
            flags.SetValue("MapSwitch", true);
            // features[4] is the first byte of word 1, the flags word, so MapSwitch is expected at
            // bit 0 there: 0x48 | 0x01 = 0x49.
            features[4] |= 0x01;
            Assert.Equal(features, table.SerializeBinary());

            string[] names = new BaseConfigurationProvider().ConfigurationNames;
            Assert.Contains("System Boot Info", names);
            Assert.Contains("Feature Address Table", names);
            Assert.Contains("Accel Pump", names);
            // The provider lists exactly 39 block names, so adding or removing a block changes
            // this count.
            Assert.Equal(39, names.Length);
        }

        [Fact]
        public void SizeRulesComparisonAndCopies()
        {
            // A size already set is kept; a stored size above the default is clamped; a short block
            // leaves the later addresses zero.
            var preset = new FeatureAddressTable();
            // Default() sets Size to 44 before the read, so the stored 20 does not replace it.
            preset.Default();
            preset.DeserializeBinary(Words(20, 0, 0x6900));
            Assert.Equal(44u, preset.Size);
            var clamped = new FeatureAddressTable();
            clamped.DeserializeBinary(Words(100, 0, 0x6900));
            Assert.Equal(44u, clamped.Size);
            // Only the first address word after the flags is present, so map switch reads 0x6900
            // and speed limiter, past the data's end, stays zero.
            Assert.Equal(0x6900u, clamped.MapSwitchConfigurationAddress);
            Assert.Equal(0u, clamped.SpeedLimiterConfigurationAddress);

            // Blocks compare by the bytes they write.
            Assert.Equal(0, preset.CompareTo(clamped));
            // Changing a single address changes the written bytes, so the comparison is no longer
            // zero.
            clamped.RevXtendConfigurationAddress = 0x6930;
            Assert.NotEqual(0, preset.CompareTo(clamped));

            // A copied data file holds copies down to the flag groups.
            var file = new DataFile();
            file.AddConfiguration(clamped);
            var copy = (DataFile)file.Clone();
            ((FeatureFlags)copy.GetConfigurationByName("Feature Address Table").GetValue("Flags")).SetValue("AccelPump", true);
            Assert.False(clamped.Flags.AccelPump);
            // Once its AccelPump flag is set, the copied table writes different bytes from the
            // original.
            Assert.NotEqual(0, copy.GetConfigurationByName("Feature Address Table").CompareTo(clamped));
        }

        [Fact]
        public void PressurePointKeepsItsValueOnSave()
        {
            var point = new PressureTableEntry { Voltage = 1.001f, Pressure = 0.29f };
            // 1.001 and 0.29 have no exact binary form, yet reading back the written bytes must
            // give the same floats, so nothing is lost in the encoding.
            point.DeserializeBinary(point.SerializeBinary());
            Assert.Equal(1.001f, point.Voltage);
            Assert.Equal(0.29f, point.Pressure);
        }

        [Fact]
        public void EngineTemperatureKeepsANegativeTemperatureAndReadsAShortRecord()
        {
            var block = new EngineTemperature();
            block.Default();
            // A negative temperature must come back with its sign after the write and read.
            block.Translation1.Temp = -12.5f;
            block.Translation1.Voltage = 4.2f;
            byte[] saved = block.SerializeBinary();
            var read = new EngineTemperature();
            read.DeserializeBinary(saved);
            Assert.Equal(-12.5f, read.Translation1.Temp);

            // An older 34-byte record holds the first two translations.
            var older = new EngineTemperature();
            older.DeserializeBinary(saved.Take(34).ToArray());
            Assert.Equal(-12.5f, older.Translation1.Temp);
            // Translation1's temperature and voltage both lie within the first 34 bytes.
            Assert.Equal(4.2f, older.Translation1.Voltage);
        }
    }
}
