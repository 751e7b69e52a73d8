/*
 * Converts the PC5 speed-sensor and gear-input settings to and from a fixed 95-byte block. Scalar
 * fields sit at fixed offsets in the first 23 bytes, and the two gear translation tables follow,
 * stored column by column. First come the first halves of all six ratio entries, then their second
 * halves, then the same split for the six voltage entries. SerializeBinary and DeserializeBinary
 * split each entry's own bytes across those two regions and join them again, so the offsets in
 * both methods must change together. The constructor creates the twelve entry objects that both
 * methods use.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// Configuration that specifies the type of speed and gear input to use, and any necessary compensation factors/tables.
	/// </summary>
	[DisplayName("Speed Gear"), ConfigurationDisplayPath("User\\Inputs")]
	public sealed class SpeedGear : BinaryConfiguration
	{
		/// <summary>
		/// Breaks down as 23 bytes of scalars, 6 × 8 bytes of ratio entries and 6 × 4 bytes of
		/// voltage entries: 23 + 48 + 24 = 95. SerializeBinary allocates exactly this length.
		/// </summary>
		public const UInt32 DefaultSize = 95;

        #region Properties

        #region Version

        /// <summary>
        /// SerializeBinary writes it at offset 0, but DeserializeBinary starts reading at offset 4
        /// and leaves it unchanged, so its value comes from Default or from direct assignment.
        /// </summary>
        [Category("Version"), DisplayName("Size")]
        [Description("The size  in bytes of the speed/gear configuration. (Default=15)")]
        public UInt32 Size { get; set; }

        #endregion

        #region Speed

        /// <summary>
        /// Occupies bit 0 of byte 4. The other bits of that byte are ignored on read and written as
        /// zero.
        /// </summary>
        [Category("Speed Input"), DisplayName("Enabled")]
        [Description("Specifies whether the speed input should be enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public Boolean Enabled { get; set; }
        
        /// <summary>
        /// Stored as a single byte at offset 5. The enum cast on read accepts any byte value,
        /// including values with no named member.
        /// </summary>
        [Category("Speed Input"), DisplayName("Input Trigger Edge")]
        [Description("The edge used to trigger the input.")]
        public SpeedTriggerEdge InputTriggerEdge { get; set; }

        /// <summary>
        /// The only 32-bit field after Size, stored in bytes 6–9. Timeout and SpeedSampleRate
        /// follow as two bytes each, at 10–11 and 12–13.
        /// </summary>
        [Category("Speed Input"), DisplayName("Pulses Per Distance")]
        [Description("The number of pulses per distance unit. Used to calibrate measurement of speed in distance units per hour.")]
        public UInt32 PulsesPerDistance { get; set; }
        
        [Category("Speed Input"), DisplayName("Timeout")]
        [Description("The time specified in milliseconds to wait for input pulses before setting speed to zero.")]
        public UInt16 Timeout { get; set; }

        [Category("Speed Input"), DisplayName("Sample Rate")]
        [Description("The sample rate for the speed measurement in milliseconds.")]
        public UInt16 SpeedSampleRate { get; set; }
        
        /// <summary>
        /// The two speed averaging counts are single bytes at offsets 14 and 15, so each ranges
        /// from 0 to 255.
        /// </summary>
        [Category("Speed Input"), DisplayName("Hardware Average Count")]
        [Description("The number of input pulses to count before taking a timing measurement.")]
        public Byte HardwareAverageCount { get; set; }
        
        [Category("Speed Input"), DisplayName("Average Count")]
        [Description("The number of raw speed measurements averaged to produce final measurement.")]
        public Byte AverageCount { get; set; }

        #endregion

        #region Gear

        /// <summary>
        /// Stored as one byte at offset 16. Like InputTriggerEdge, any byte value is accepted on
        /// read.
        /// </summary>
        [Category("Gear Input"), DisplayName("Mode")]
        [Description("The mode for the gear input.")]
        public GearMode Mode { get; set; }
        
        /// <summary>
        /// StabilityTime and GearSampleRate start at the odd offsets 17 and 19. BitConverter reads
        /// from any index, so no padding is inserted before them.
        /// </summary>
        [Category("Gear Input"), DisplayName("Stability Time")]
        [Description("The time in milliseconds that a new gear position must remain in before the gear input value changes.")]
        public UInt16 StabilityTime { get; set; }
        
        [Category("Gear Input"), DisplayName("Sample Rate")]
        [Description("The sample rate for the gear measurement in milliseconds.")]
        public UInt16 GearSampleRate { get; set; }

        /// <summary>
        /// Stored as one byte at offset 21, with ADCAverageCount in byte 22, the last scalar byte
        /// before the tables.
        /// </summary>
        [Category("Gear Input"), DisplayName("Analog Channel")]
        [Description("The analog input channel to use for measurement when Mode=AnalogInput.")]
        public AnalogProcessorChannel ADCChannel { get; set; }
        
        [Category("Gear Input"), DisplayName("Analog Average Count")]
        [Description("The number of raw analog measurements averaged to produce final analog measurement.")]
        public Byte ADCAverageCount { get; set; }

        /// <summary>
        /// Ratio entry n spans two separate 4-byte slices: the first starts at 23 + 4 × (n − 1) and
        /// the second at 47 + 4 × (n − 1). For n = 3 these are bytes 31–34 and 55–58.
        /// </summary>
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 1")]
        [Description("The first translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation1 { get; private set; }
        
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 2")]
        [Description("The second translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation2 { get; private set; }
        
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 3")]
        [Description("The third translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation3 { get; private set; }
        
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 4")]
        [Description("The fourth translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation4 { get; private set; }
        
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 5")]
        [Description("The fifth translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation5 { get; private set; }
        
        [Category("Gear Ratio Translation Table"), DisplayName("Translation 6")]
        [Description("The sixth translation gear ratio and gear position set.")]
        [ReadOnly(true)]
        public GearRatioTableEntry RatioTranslation6 { get; private set; }
        
        /// <summary>
        /// Voltage entry n spans two 2-byte slices: the first starts at 71 + 2 × (n − 1) and the
        /// second at 83 + 2 × (n − 1). For n = 6 these are bytes 81–82 and 93–94, the last bytes of
        /// the block.
        /// </summary>
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 1")]
        [Description("The first translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation1 { get; private set; }
        
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 2")]
        [Description("The second translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation2 { get; private set; }
        
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 3")]
        [Description("The third translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation3 { get; private set; }
        
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 4")]
        [Description("The fourth translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation4 { get; private set; }
        
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 5")]
        [Description("The fifth translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation5 { get; private set; }
        
        [Category("Gear Voltage Translation Table"), DisplayName("Translation 6")]
        [Description("The sixth translation voltage and gear position set.")]
        [ReadOnly(true)]
        public GearVoltageTableEntry VoltageTranslation6 { get; private set; }

        #endregion

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor: Creates a new default speed/gear configuration.
        /// </summary>
        public SpeedGear()
        {
            // All twelve entries are created once here. DeserializeBinary and SerializeBinary call
            // into them but never replace them.
            RatioTranslation1 = new GearRatioTableEntry();
            RatioTranslation2 = new GearRatioTableEntry();
            RatioTranslation3 = new GearRatioTableEntry();
            RatioTranslation4 = new GearRatioTableEntry();
            RatioTranslation5 = new GearRatioTableEntry();
            RatioTranslation6 = new GearRatioTableEntry();
            VoltageTranslation1 = new GearVoltageTableEntry();
            VoltageTranslation2 = new GearVoltageTableEntry();
            VoltageTranslation3 = new GearVoltageTableEntry();
            VoltageTranslation4 = new GearVoltageTableEntry();
            VoltageTranslation5 = new GearVoltageTableEntry();
            VoltageTranslation6 = new GearVoltageTableEntry();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets this configuration to its default state.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset. The speed, gear and translation-table values are left as they
            // are.
            Size = SpeedGear.DefaultSize;
        }

        /// <summary>
        /// Deserializes the configuration from a binary data buffer.
        /// </summary>
        /// <param name="data">The byte buffer containing the binary data.</param>
        public override void DeserializeBinary(byte[] data)
        {
            // Each field is read only if the buffer reaches its last byte; otherwise it becomes
            // zero or false. For example, with a 20-byte buffer StabilityTime (17–18) is read,
            // while GearSampleRate (19–20), ADCChannel and ADCAverageCount become zero. Multi-byte
            // values use BitConverter in host byte order.
            Enabled = data.Length >= 5 ? ((data[4] & 0x01) != 0) : false;
            InputTriggerEdge = (SpeedTriggerEdge)(data.Length >= 6 ? data[5] : (Byte)0);
            PulsesPerDistance = data.Length >= 10 ? BitConverter.ToUInt32(data, 6) : (UInt32)0;
            Timeout = data.Length >= 12 ? BitConverter.ToUInt16(data, 10) : (UInt16)0;
            SpeedSampleRate = data.Length >= 14 ? BitConverter.ToUInt16(data, 12) : (UInt16)0;
            HardwareAverageCount = data.Length >= 15 ? data[14] : (Byte)0;
            AverageCount = data.Length >= 16 ? data[15] : (Byte)0;
            Mode = (GearMode)(data.Length >= 17 ? data[16] : (Byte)0);
            StabilityTime = data.Length >= 19 ? BitConverter.ToUInt16(data, 17) : (UInt16)0;
            GearSampleRate = data.Length >= 21 ? BitConverter.ToUInt16(data, 19) : (UInt16)0;
            ADCChannel = (AnalogProcessorChannel)(data.Length >= 22 ? data[21] : (Byte)0);
            ADCAverageCount = data.Length >= 23 ? data[22] : (Byte)0;

            // One eight-byte scratch buffer is reused for every entry. For a ratio entry, bytes
            // 0–3 are copied from the first column and bytes 4–7 from the second, which rebuilds
            // the byte order that SerializeBinary splits apart.
            var entryBuffer = new Byte[2 * 4];

            // Each threshold checks the end of the entry's second slice, since that slice lies
            // later in the block. For example, ratio entry 1 needs bytes 47–50, so a length of at
            // least 51. An entry whose bytes are not all present is skipped and keeps its previous
            // values instead of being zeroed.
            if (data.Length >= 51)
            {
                Array.Copy(data, 23, entryBuffer, 0, 4);
                Array.Copy(data, 47, entryBuffer, 4, 4);
                RatioTranslation1.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 55)
            {
                Array.Copy(data, 27, entryBuffer, 0, 4);
                Array.Copy(data, 51, entryBuffer, 4, 4);
                RatioTranslation2.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 59)
            {
                Array.Copy(data, 31, entryBuffer, 0, 4);
                Array.Copy(data, 55, entryBuffer, 4, 4);
                RatioTranslation3.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 63)
            {
                Array.Copy(data, 35, entryBuffer, 0, 4);
                Array.Copy(data, 59, entryBuffer, 4, 4);
                RatioTranslation4.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 67)
            {
                Array.Copy(data, 39, entryBuffer, 0, 4);
                Array.Copy(data, 63, entryBuffer, 4, 4);
                RatioTranslation5.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 71)
            {
                Array.Copy(data, 43, entryBuffer, 0, 4);
                Array.Copy(data, 67, entryBuffer, 4, 4);
                RatioTranslation6.DeserializeBinary(entryBuffer);
            }

            // Voltage entries fill only bytes 0–3 of the same buffer: two bytes from the 71–82
            // column and two from the 83–94 column. The thresholds again use the end of the second
            // slice; for entry 1 that is byte 84, so a length of at least 85.
            if (data.Length >= 85)
            {
                Array.Copy(data, 71, entryBuffer, 0, 2);
                Array.Copy(data, 83, entryBuffer, 2, 2);
                VoltageTranslation1.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 87)
            {
                Array.Copy(data, 73, entryBuffer, 0, 2);
                Array.Copy(data, 85, entryBuffer, 2, 2);
                VoltageTranslation2.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 89)
            {
                Array.Copy(data, 75, entryBuffer, 0, 2);
                Array.Copy(data, 87, entryBuffer, 2, 2);
                VoltageTranslation3.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 91)
            {
                Array.Copy(data, 77, entryBuffer, 0, 2);
                Array.Copy(data, 89, entryBuffer, 2, 2);
                VoltageTranslation4.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 93)
            {
                Array.Copy(data, 79, entryBuffer, 0, 2);
                Array.Copy(data, 91, entryBuffer, 2, 2);
                VoltageTranslation5.DeserializeBinary(entryBuffer);
            }
            if (data.Length >= 95)
            {
                Array.Copy(data, 81, entryBuffer, 0, 2);
                Array.Copy(data, 93, entryBuffer, 2, 2);
                VoltageTranslation6.DeserializeBinary(entryBuffer);
            }
        }

        /// <summary>
        /// Serializes the configuration to a binary data buffer.
        /// </summary>
        /// <returns>The binary data representation of the configuration.</returns>
        public override byte[] SerializeBinary()
        {
            // The output is always DefaultSize bytes. Bytes that no field covers do not exist
            // here, because the scalars and the two table columns exactly fill offsets 0–94.
            var data = new Byte[SpeedGear.DefaultSize];
            var entryData = new Byte[2 * 4];
            var voltageData = new Byte[2 * 2];

            BitConverter.GetBytes(Size).CopyTo(data, 0);
            // Enabled becomes exactly 0x01 or 0x00, and each enum field is cast to a single byte.
            data[4] = (Byte)(Enabled ? 0x01 : 0x00);
            data[5] = (Byte)InputTriggerEdge;
            BitConverter.GetBytes(PulsesPerDistance).CopyTo(data, 6);
            BitConverter.GetBytes(Timeout).CopyTo(data, 10);
            BitConverter.GetBytes(SpeedSampleRate).CopyTo(data, 12);
            data[14] = HardwareAverageCount;
            data[15] = AverageCount;
            data[16] = (Byte)Mode;
            BitConverter.GetBytes(StabilityTime).CopyTo(data, 17);
            BitConverter.GetBytes(GearSampleRate).CopyTo(data, 19);
            data[21] = (Byte)ADCChannel;
            data[22] = ADCAverageCount;

            // The entry's bytes are split in two: bytes 0–3 go to the first ratio column at 23 + 4
            // × (n − 1), and bytes 4–7 go to the second column at 47 + 4 × (n − 1). Array.Copy
            // throws if the entry returns fewer than eight bytes.
            entryData = RatioTranslation1.SerializeBinary();
            Array.Copy(entryData, 0, data, 23, 4);
            Array.Copy(entryData, 4, data, 47, 4);

            entryData = RatioTranslation2.SerializeBinary();
            Array.Copy(entryData, 0, data, 27, 4);
            Array.Copy(entryData, 4, data, 51, 4);

            entryData = RatioTranslation3.SerializeBinary();
            Array.Copy(entryData, 0, data, 31, 4);
            Array.Copy(entryData, 4, data, 55, 4);

            entryData = RatioTranslation4.SerializeBinary();
            Array.Copy(entryData, 0, data, 35, 4);
            Array.Copy(entryData, 4, data, 59, 4);

            entryData = RatioTranslation5.SerializeBinary();
            Array.Copy(entryData, 0, data, 39, 4);
            Array.Copy(entryData, 4, data, 63, 4);

            entryData = RatioTranslation6.SerializeBinary();
            Array.Copy(entryData, 0, data, 43, 4);
            Array.Copy(entryData, 4, data, 67, 4);

            // Voltage entries are split the same way with two-byte halves: bytes 0–1 go to 71 + 2
            // × (n − 1) and bytes 2–3 go to 83 + 2 × (n − 1). Each entry must return at least four
            // bytes.
            voltageData = VoltageTranslation1.SerializeBinary();
            Array.Copy(voltageData, 0, data, 71, 2);
            Array.Copy(voltageData, 2, data, 83, 2);

            voltageData = VoltageTranslation2.SerializeBinary();
            Array.Copy(voltageData, 0, data, 73, 2);
            Array.Copy(voltageData, 2, data, 85, 2);

            voltageData = VoltageTranslation3.SerializeBinary();
            Array.Copy(voltageData, 0, data, 75, 2);
            Array.Copy(voltageData, 2, data, 87, 2);

            voltageData = VoltageTranslation4.SerializeBinary();
            Array.Copy(voltageData, 0, data, 77, 2);
            Array.Copy(voltageData, 2, data, 89, 2);

            voltageData = VoltageTranslation5.SerializeBinary();
            Array.Copy(voltageData, 0, data, 79, 2);
            Array.Copy(voltageData, 2, data, 91, 2);

            voltageData = VoltageTranslation6.SerializeBinary();
            Array.Copy(voltageData, 0, data, 81, 2);
            Array.Copy(voltageData, 2, data, 93, 2);

            return data;
        }

        #endregion
    }
}
