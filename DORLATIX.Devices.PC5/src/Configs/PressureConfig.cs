/*
 * Converts a pressure sensor's settings to and from a fixed 46-byte block. The block starts with a
 * 6-byte header holding packed flags, the channel, the sample rate, the average count and the
 * translation count, followed by ten voltage/pressure translation points. Each PressureTableEntry
 * has its own 4-byte form, voltage then pressure. The block instead stores the ten voltages
 * together at bytes 6–25 and the ten pressures together at bytes 26–45, so both methods split or
 * rebuild each entry's four bytes across the two halves. The ten entries are created once in the
 * constructor and filled in place, so DeserializeBinary works on them without replacing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// PressureConfig User Configuration Implementation
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class PressureConfig : BinaryConfiguration
    {
        /// <summary>
        /// Stored in bits 2–3 of byte 0, so only values 0–3 survive a round trip.
        /// </summary>
        [DisplayName("Sensor Type")]
        [Description("The pressure id (0-Manifold, 1-Barometric)")]
        public PressureID PressureId { get; set; }

        /// <summary>
        /// Stored in bit 1 of byte 0; only the low bit of the value is kept.
        /// </summary>
        [DisplayName("Pressure Type")]
        [Description("The pressure type (0-Absolute, 1-Relative)")]
        public PressureType PressureType { get; set; }

        /// <summary>
        /// Stored in bit 0 of byte 0; only the low bit of the value is kept.
        /// </summary>
        [DisplayName("Enabled")]
        [Description("The pressure enabled flag (0-Disabled, 1-Enabled)")]
        public PressureEnable PressureEnable { get; set; }

        /// <summary>
        /// Cast to a single byte at offset 1.
        /// </summary>
        [DisplayName("Analog Channel")]
        [Description("The analog channel to use for the input source.")]
        public AnalogProcessorChannel ADCChannel { get; set; }
        
        /// <summary>
        /// Two bytes at offsets 2–3, in the host's byte order as BitConverter produces it.
        /// </summary>
        [DisplayName("Sample Rate")]
        [Description("The sample rate for the analog measurement in milliseconds.")]
        public UInt16 SampleRate { get; set; }

        /// <summary>
        /// Byte 4, copied as-is in both directions without range checks.
        /// </summary>
        [DisplayName("Analog Average Count")]
        [Description("The number of raw analog measurements averaged to produce final analog measurement. (1-20)")]
        public byte ADCAverageCount { get; set; }

        /// <summary>
        /// Byte 5. All ten translation slots are still read and written whatever this count says.
        /// </summary>
        [DisplayName("Number of Translations")]
        [Description("The number of translations used to translate voltage into pressure. (2-10)")]
        public byte NumTranslations { get; set; }

        /// <summary>
        /// Slot 1 keeps its voltage at bytes 6–7 and its pressure at bytes 26–27; slot n sits
        /// 2×(n−1) bytes further on in each half, so slot 10 uses 24–25 and 44–45.
        /// </summary>
        [DisplayName("Translation 1")]
        [Description("The first translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation1 { get; private set; }

        [DisplayName("Translation 2")]
        [Description("The second translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation2 { get; private set; }

        [DisplayName("Translation 3")]
        [Description("The third translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation3 { get; private set; }

        [DisplayName("Translation 4")]
        [Description("The fourth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation4 { get; private set; }

        [DisplayName("Translation 5")]
        [Description("The fifth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation5 { get; private set; }

        [DisplayName("Translation 6")]
        [Description("The sixth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation6 { get; private set; }

        [DisplayName("Translation 7")]
        [Description("The seventh translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation7 { get; private set; }

        [DisplayName("Translation 8")]
        [Description("The eighth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation8 { get; private set; }

        [DisplayName("Translation 9")]
        [Description("The ninth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation9 { get; private set; }

        [DisplayName("Translation 10")]
        [Description("The tenth translation voltage and pressure set.")]
        [ReadOnly(true)]
        public PressureTableEntry Translation10 { get; private set; }

        /// <summary>
        /// Allocates all ten entries up front so the getters never return null and
        /// DeserializeBinary can fill them in place; the private setters keep them from being
        /// swapped out.
        /// </summary>
        public PressureConfig()
        {
            Translation1 = new PressureTableEntry();
            Translation2 = new PressureTableEntry();
            Translation3 = new PressureTableEntry();
            Translation4 = new PressureTableEntry();
            Translation5 = new PressureTableEntry();
            Translation6 = new PressureTableEntry();
            Translation7 = new PressureTableEntry();
            Translation8 = new PressureTableEntry();
            Translation9 = new PressureTableEntry();
            Translation10 = new PressureTableEntry();
        }

        /// <summary>
        /// Expects at least 46 bytes, or an index, BitConverter.ToUInt16 or Array.Copy throws. Each
        /// enum is unpacked by masking its bits and shifting them down, e.g. byte 0 = 0x0D (binary
        /// 1101) gives enable 1, type 0 and id 3.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            PressureEnable = (PressureEnable)(byte)((data[0] & 0x01) >> 0);
            PressureType = (PressureType)(byte)((data[0] & 0x02) >> 1);
            PressureId = (PressureID)(byte)((data[0] & 0x0C) >> 2);
            ADCChannel = (AnalogProcessorChannel)data[1];
            SampleRate = BitConverter.ToUInt16(data, 2);
            ADCAverageCount = (byte)data[4];
            NumTranslations = (byte)data[5];

            // One 4-byte buffer is reused for all ten entries; each pair of copies overwrites all
            // four bytes before the entry parses them, and the entry keeps only the parsed floats.
            byte[] trans = new byte[4];
            // Voltage half from the first block, pressure half from the second, rebuilt in the
            // voltage-then-pressure order PressureTableEntry reads.
            Array.Copy(data, 6, trans, 0, 2);
            Array.Copy(data, 26, trans, 2, 2);

            Translation1.DeserializeBinary(trans);

            Array.Copy(data, 8, trans, 0, 2);
            Array.Copy(data, 28, trans, 2, 2);

            Translation2.DeserializeBinary(trans);

            Array.Copy(data, 10, trans, 0, 2);
            Array.Copy(data, 30, trans, 2, 2);

            Translation3.DeserializeBinary(trans);

            Array.Copy(data, 12, trans, 0, 2);
            Array.Copy(data, 32, trans, 2, 2);

            Translation4.DeserializeBinary(trans);

            Array.Copy(data, 14, trans, 0, 2);
            Array.Copy(data, 34, trans, 2, 2);

            Translation5.DeserializeBinary(trans);

            Array.Copy(data, 16, trans, 0, 2);
            Array.Copy(data, 36, trans, 2, 2);

            Translation6.DeserializeBinary(trans);

            Array.Copy(data, 18, trans, 0, 2);
            Array.Copy(data, 38, trans, 2, 2);

            Translation7.DeserializeBinary(trans);

            Array.Copy(data, 20, trans, 0, 2);
            Array.Copy(data, 40, trans, 2, 2);

            Translation8.DeserializeBinary(trans);

            Array.Copy(data, 22, trans, 0, 2);
            Array.Copy(data, 42, trans, 2, 2);

            Translation9.DeserializeBinary(trans);

            Array.Copy(data, 24, trans, 0, 2);
            Array.Copy(data, 44, trans, 2, 2);

            Translation10.DeserializeBinary(trans);
        }

        /// <summary>
        /// Produces the 46-byte layout DeserializeBinary reads. Each enum is shifted into place and
        /// then masked, so out-of-range values lose their high bits: PressureId 5 (binary 101)
        /// shifted left 2 is 10100, masked with 0x0C gives 0100, which reads back as 1.
        /// </summary>
        public override byte[] SerializeBinary()
        {
            // 46 = 6 header bytes + 10 voltages × 2 bytes + 10 pressures × 2 bytes.
            byte[] data = new byte[46];

            // Write Pressure Enabled
            data[0] = (byte)((byte)PressureEnable << 0 & 0x01 | (byte)PressureType << 1 & 0x02 | (byte)PressureId << 2 & 0x0C);
            data[1] = (byte)ADCChannel;
            BitConverter.GetBytes(SampleRate).CopyTo(data, 2);
            data[4] = ADCAverageCount;
            data[5] = NumTranslations;

            // Each entry's 4 bytes are split: bytes 0–1 (voltage) go to the voltage block and
            // bytes 2–3 (pressure) to the pressure block.
            byte[] tbl1 = Translation1.SerializeBinary();
            Array.Copy(tbl1, 0, data, 6, 2);
            Array.Copy(tbl1, 2, data, 26, 2);

            byte[] tbl2 = Translation2.SerializeBinary();
            Array.Copy(tbl2, 0, data, 8, 2);
            Array.Copy(tbl2, 2, data, 28, 2);

            byte[] tbl3 = Translation3.SerializeBinary();
            Array.Copy(tbl3, 0, data, 10, 2);
            Array.Copy(tbl3, 2, data, 30, 2);

            byte[] tbl4 = Translation4.SerializeBinary();
            Array.Copy(tbl4, 0, data, 12, 2);
            Array.Copy(tbl4, 2, data, 32, 2);

            byte[] tbl5 = Translation5.SerializeBinary();
            Array.Copy(tbl5, 0, data, 14, 2);
            Array.Copy(tbl5, 2, data, 34, 2);

            byte[] tbl6 = Translation6.SerializeBinary();
            Array.Copy(tbl6, 0, data, 16, 2);
            Array.Copy(tbl6, 2, data, 36, 2);

            byte[] tbl7 = Translation7.SerializeBinary();
            Array.Copy(tbl7, 0, data, 18, 2);
            Array.Copy(tbl7, 2, data, 38, 2);

            byte[] tbl8 = Translation8.SerializeBinary();
            Array.Copy(tbl8, 0, data, 20, 2);
            Array.Copy(tbl8, 2, data, 40, 2);

            byte[] tbl9 = Translation9.SerializeBinary();
            Array.Copy(tbl9, 0, data, 22, 2);
            Array.Copy(tbl9, 2, data, 42, 2);

            byte[] tbl10 = Translation10.SerializeBinary();
            Array.Copy(tbl10, 0, data, 24, 2);
            Array.Copy(tbl10, 2, data, 44, 2);

            return data;
        }
    }

    /// <summary>
    /// PressureTableEntry User Configuration Implementation
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class PressureTableEntry : BinaryConfiguration
    {
        /// <summary>
        /// Stored as a signed 16-bit count of hundredths, so −327.68 to 327.67 fit and finer digits
        /// are rounded away.
        /// </summary>
        [PC5UserConfigurationDisplayName("Pressure")]
        [PC5UserConfigurationDescription("The pressure used to translate voltage to pressure")]
        public float Pressure { get; set; }

        /// <summary>
        /// Stored as an unsigned 16-bit count of thousandths, so 0 to 65.535 fit and finer digits
        /// are rounded away.
        /// </summary>
        [PC5UserConfigurationDisplayName("Voltage")]
        [PC5UserConfigurationDescription("The voltage used to translate voltage to pressure")]
        public float Voltage { get; set; }

        public PressureTableEntry()
        {
        }

        /// <summary>
        /// Expects at least 4 bytes: voltage then pressure, each 16 bits in host byte order.
        /// Dividing in float can leave noise, so each result is rounded back to the stored
        /// precision; e.g. raw 4500 gives 4.5 and raw −1234 gives −12.34.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            Voltage = (float)Math.Round(BitConverter.ToUInt16(data, 0) / 1000.0f, 3);
            Pressure = (float)Math.Round(BitConverter.ToInt16(data, 2) / 100.0f, 2);
        }

        /// <summary>
        /// Inverse of DeserializeBinary: 4.5 V becomes 4500 and −12.34 becomes −1234, packed as two
        /// 16-bit values into a new 4-byte array.
        /// </summary>
        public override byte[] SerializeBinary()
        {
            byte[] data = new byte[4];
            // Rounds to three decimals and again after scaling so that float error cannot drop a millivolt.
            // The cast to ushort does not check its range, so a negative voltage or one above
            // 65.535 V wraps or is undefined rather than raising an error.
            BitConverter.GetBytes((ushort)Math.Round(Math.Round(Voltage, 3, MidpointRounding.AwayFromZero) * 1000, MidpointRounding.AwayFromZero)).CopyTo(data, 0);
            // Same two-step rounding for pressure in hundredths; the short cast likewise has no
            // range check, so values outside −327.68 to 327.67 raise no error.
            BitConverter.GetBytes((short)Math.Round(Math.Round(Pressure, 2, MidpointRounding.AwayFromZero) * 100, MidpointRounding.AwayFromZero)).CopyTo(data, 2);

            return data;
        }
    }
}
