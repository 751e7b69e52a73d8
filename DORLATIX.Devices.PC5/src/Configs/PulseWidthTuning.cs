/*
 * Maps a fixed 0x46-byte pulse width tuning record onto editable properties and back, using
 * BitConverter for the multi-byte fields. PulseWidthTuning holds the header fields and ten
 * PulseWidthTranslationEntry objects. The entries' bytes are not stored together: the record has a
 * block of ten 4-byte pulse widths at 0x0A–0x31, followed by a block of ten 2-byte percents at
 * 0x32–0x45. The outer DeserializeBinary and SerializeBinary cut each entry's six bytes out of
 * those two blocks, or put them back, and hand them to the entry's own methods, which convert
 * between raw integers and scaled floats.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Record layout: 0x00 Size (UInt32), 0x04 Enabled (bit 0), 0x05 InputChannel, 0x06 SampleRate
    /// (UInt16), 0x08 AverageCount, 0x09 NumTranslations, then the two translation blocks. The
    /// entry objects are created once in the constructor and, with private setters, only their
    /// contents change afterwards.
    /// </summary>
    [DisplayName("Pulse Width Tuning")]
    [ConfigurationDisplayPath(@"User\Setup")]
    public sealed class PulseWidthTuning : BinaryConfiguration
    {
        /// <summary>
        /// Equals the full record length: 10 header bytes plus 10 × 4 pulse-width bytes plus 10 × 2
        /// percent bytes = 10 + 40 + 20 = 70 = 0x46.
        /// </summary>
        public const UInt32 DefaultSize = 0x0046;


        // System
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the pulse width tuning configuration.")]
        public UInt32 Size { get; set; }



        // Mode
        [Category("Mode")]
        [DisplayName("Enabled")]
        [Description("Specifies whether the pulse width tuning is enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public Boolean Enabled { get; set; }



        // Input
        [Category("Input")]
        [DisplayName("Input Channel")]
        [Description("The channel to use as the input for the pulse width measurement.")]
        public PulseWidthTuningChannel InputChannel { get; set; }



        // Value
        [Category("Value")]
        [DisplayName("Sample Rate")]
        [Description("The sample rate in milliseconds for the pulse width to percent measurement.")]
        public UInt16 SampleRate { get; set; }

        [Category("Value")]
        [DisplayName("Average Count")]
        [Description("The number of raw pulse width to percent measurements averaged to produce final measurement.")]
        public Byte AverageCount { get; set; }



        // Pulse Width to Percent Translation
        [Category("Pulse Width Translation Table")]
        [DisplayName("Number of Translations")]
        [Description("The number of translation points defined within the table. (2-10)")]
        public Byte NumTranslations { get; set; }

        /// <summary>
        /// Entry n (1–10) keeps its pulse width at 0x0A + 4(n−1) and its percent at 0x32 + 2(n−1);
        /// for n = 1 these are bytes 0x0A–0x0D and 0x32–0x33.
        /// </summary>
        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 1")]
        [Description("The first translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry1 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 2")]
        [Description("The second translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry2 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 3")]
        [Description("The third translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry3 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 4")]
        [Description("The fourth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry4 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 5")]
        [Description("The fifth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry5 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 6")]
        [Description("The sixth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry6 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 7")]
        [Description("The seventh translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry7 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 8")]
        [Description("The eighth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry8 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 9")]
        [Description("The tenth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry9 { get; private set; }

        [Category("Pulse Width Translation Table")]
        [DisplayName("Translation 10")]
        [Description("The tenth translation used to translate pulse width into throttle percent.")]
        public PulseWidthTranslationEntry TranslationEntry10 { get; private set; }



        // Ctor
        public PulseWidthTuning()
        {
            // All ten entries must exist before DeserializeBinary or SerializeBinary runs, since
            // both call into every entry directly.
            TranslationEntry1 = new PulseWidthTranslationEntry();
            TranslationEntry2 = new PulseWidthTranslationEntry();
            TranslationEntry3 = new PulseWidthTranslationEntry();
            TranslationEntry4 = new PulseWidthTranslationEntry();
            TranslationEntry5 = new PulseWidthTranslationEntry();
            TranslationEntry6 = new PulseWidthTranslationEntry();
            TranslationEntry7 = new PulseWidthTranslationEntry();
            TranslationEntry8 = new PulseWidthTranslationEntry();
            TranslationEntry9 = new PulseWidthTranslationEntry();
            TranslationEntry10 = new PulseWidthTranslationEntry();
        }



        // BinaryConfiguration
        public override void Default()
        {
            // Only Size is reset; every other field, including each translation entry, keeps its
            // current value.
            this.Size = DefaultSize;
        }

        /// <summary>
        /// Each header field is read only when the buffer reaches that field's last byte, and is
        /// set to zero or false otherwise, so a short buffer yields defaults rather than an
        /// exception. Bytes 0x00–0x03 are not read, so Size keeps its current value. Enabled takes
        /// only bit 0 of byte 0x04.
        /// </summary>
        public override void DeserializeBinary(byte[] data)
        {
            // Mode
            this.Enabled = (data.Length >= 0x05) ? ((data[4] & 0x01) != 0) : false;


            // Input
            this.InputChannel = (PulseWidthTuningChannel)((data.Length >= 0x06) ? data[5] : 0x00);


            // Value
            this.SampleRate = (data.Length >= 0x08) ? BitConverter.ToUInt16(data, 6) : (UInt16)0x0000;
            this.AverageCount = (data.Length >= 0x09) ? data[8] : (Byte)0x00;

            // Translation Table
            var translation = new Byte[6];

            // NumTranslations is stored but does not limit decoding: every entry whose bytes are
            // present is decoded, whatever the count says.
            this.NumTranslations = (data.Length >= 0x0A) ? (data[0x09]) : (Byte)0x00;
            // Entry n is decoded only when the buffer covers the end of its percent field, 0x34 +
            // 2(n−1). Entry 1 therefore needs 0x34 bytes, even though its pulse width ends at
            // 0x0D. An entry whose bytes are missing keeps its previous values instead of being
            // zeroed.
            if(data.Length >= 0x34)
            {
                // The shared six-byte buffer is fully overwritten for every entry, with four
                // pulse-width bytes and then two percent bytes, so nothing from the previous entry
                // carries over.
                Array.Copy(data, 0x0A, translation, 0, 4);
                Array.Copy(data, 0x32, translation, 4, 2);
                this.TranslationEntry1.DeserializeBinary(translation);
            }
            if (data.Length >= 0x36)
            {
                Array.Copy(data, 0x0E, translation, 0, 4);
                Array.Copy(data, 0x34, translation, 4, 2);
                this.TranslationEntry2.DeserializeBinary(translation);
            }
            if (data.Length >= 0x38)
            {
                Array.Copy(data, 0x12, translation, 0, 4);
                Array.Copy(data, 0x36, translation, 4, 2);
                this.TranslationEntry3.DeserializeBinary(translation);
            }
            if (data.Length >= 0x3A)
            {
                Array.Copy(data, 0x16, translation, 0, 4);
                Array.Copy(data, 0x38, translation, 4, 2);
                this.TranslationEntry4.DeserializeBinary(translation);
            }
            if (data.Length >= 0x3C)
            {
                Array.Copy(data, 0x1A, translation, 0, 4);
                Array.Copy(data, 0x3A, translation, 4, 2);
                this.TranslationEntry5.DeserializeBinary(translation);
            }
            if (data.Length >= 0x3E)
            {
                Array.Copy(data, 0x1E, translation, 0, 4);
                Array.Copy(data, 0x3C, translation, 4, 2);
                this.TranslationEntry6.DeserializeBinary(translation);
            }
            if (data.Length >= 0x40)
            {
                Array.Copy(data, 0x22, translation, 0, 4);
                Array.Copy(data, 0x3E, translation, 4, 2);
                this.TranslationEntry7.DeserializeBinary(translation);
            }
            if (data.Length >= 0x42)
            {
                Array.Copy(data, 0x26, translation, 0, 4);
                Array.Copy(data, 0x40, translation, 4, 2);
                this.TranslationEntry8.DeserializeBinary(translation);
            }
            if (data.Length >= 0x44)
            {
                Array.Copy(data, 0x2A, translation, 0, 4);
                Array.Copy(data, 0x42, translation, 4, 2);
                this.TranslationEntry9.DeserializeBinary(translation);
            }
            // The last entry needs the whole 0x46-byte record, because its percent sits at
            // 0x44–0x45.
            if (data.Length >= 0x46)
            {
                Array.Copy(data, 0x2E, translation, 0, 4);
                Array.Copy(data, 0x44, translation, 4, 2);
                this.TranslationEntry10.DeserializeBinary(translation);
            }
        }

        /// <summary>
        /// Always returns a new 0x46-byte array, whatever Size holds. Size is written at 0x00 as
        /// given, and all ten entries are written whether or not NumTranslations counts them.
        /// </summary>
        public override Byte[] SerializeBinary()
        {
            Byte[] data = new Byte[0x46];

            // Size
            BitConverter.GetBytes(this.Size).CopyTo(data, 0);


            // Mode
            if (this.Enabled)
                data[0x04] = 0x01;
            else
                data[0x04] = 0x00;


            // Input
            data[0x05] = (Byte)this.InputChannel;

            // Value
            BitConverter.GetBytes(this.SampleRate).CopyTo(data, 0x06);
            data[0x08] = this.AverageCount;


            // Translation Table
            data[0x09] = this.NumTranslations;

            var translation = new Byte[6];

            // Each entry returns six bytes. The first four go to its slot in the pulse-width block
            // and the last two to its slot in the percent block, mirroring the split in
            // DeserializeBinary.
            translation = this.TranslationEntry1.SerializeBinary();
            Array.Copy(translation, 0, data, 0x0A, 4);
            Array.Copy(translation, 4, data, 0x32, 2);

            translation = this.TranslationEntry2.SerializeBinary();
            Array.Copy(translation, 0, data, 0x0E, 4);
            Array.Copy(translation, 4, data, 0x34, 2);

            translation = this.TranslationEntry3.SerializeBinary();
            Array.Copy(translation, 0, data, 0x12, 4);
            Array.Copy(translation, 4, data, 0x36, 2);

            translation = this.TranslationEntry4.SerializeBinary();
            Array.Copy(translation, 0, data, 0x16, 4);
            Array.Copy(translation, 4, data, 0x38, 2);

            translation = this.TranslationEntry5.SerializeBinary();
            Array.Copy(translation, 0, data, 0x1A, 4);
            Array.Copy(translation, 4, data, 0x3A, 2);

            translation = this.TranslationEntry6.SerializeBinary();
            Array.Copy(translation, 0, data, 0x1E, 4);
            Array.Copy(translation, 4, data, 0x3C, 2);

            translation = this.TranslationEntry7.SerializeBinary();
            Array.Copy(translation, 0, data, 0x22, 4);
            Array.Copy(translation, 4, data, 0x3E, 2);

            translation = this.TranslationEntry8.SerializeBinary();
            Array.Copy(translation, 0, data, 0x26, 4);
            Array.Copy(translation, 4, data, 0x40, 2);

            translation = this.TranslationEntry9.SerializeBinary();
            Array.Copy(translation, 0, data, 0x2A, 4);
            Array.Copy(translation, 4, data, 0x42, 2);

            translation = this.TranslationEntry10.SerializeBinary();
            Array.Copy(translation, 0, data, 0x2E, 4);
            Array.Copy(translation, 4, data, 0x44, 2);

            return data;
        }
    }

    /// <summary>
    /// One point of the translation table: a pulse width and the percent it maps to, stored on the
    /// wire as a UInt32 in thousandths and a UInt16 in tenths.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class PulseWidthTranslationEntry : BinaryConfiguration
    {
        [DisplayName("Pulse Width")]
        [Description("The pulse widths in milliseconds used to translate pulse width to percent.")]
        public float PulseWidth { get; set; }

        [DisplayName("Percent")]
        [Description("The percent used to translate pulse width into percent.")]
        [TypeConverter(typeof(FloatPercentTypeConverter))]
        public float Percent { get; set; }



        public override void DeserializeBinary(byte[] data)
        {
            // Raw integers are scaled down and rounded, so a pulse width of 1500 becomes 1.5 and a
            // percent of 455 becomes 45.5. The data array must hold at least six bytes.
            this.PulseWidth = (float)Math.Round((float)BitConverter.ToUInt32(data, 0x00) / 1000, 3);
            this.Percent = (float)Math.Round((float)BitConverter.ToUInt16(data, 0x04) / 10, 1);
        }

        public override byte[] SerializeBinary()
        {
            var data = new Byte[6];

            // Scales back up and rounds to three decimals; the cast to UInt32 then drops any
            // fraction left. So 1.5 gives 1500, and 1.2347 gives about 1234.7, stored as 1234.
            BitConverter.GetBytes((UInt32)Math.Round(this.PulseWidth * 1000, 3)).CopyTo(data, 0x00);
            // Percent is handled the same way in tenths: 45.5 gives 455, and 45.57 gives about
            // 455.7, stored as 455.
            BitConverter.GetBytes((UInt16)Math.Round(this.Percent * 10, 1)).CopyTo(data, 0x04);

            return data;
        }
    }
}
