using System;
using System.ComponentModel;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Layout of the 71 bytes (DefaultSize): Size 0-3, channel count 4, temperature sample rate
    /// 5-6, temperature average count 7, ADC sample rate 8-9, ADC average count 10, channel 1
    /// 11-36, channel 2 37-62, resistance 63-66, then minimum and maximum target voltage at 67-68
    /// and 69-70.
    /// </summary>
    [DisplayName("O2")]
    [DORLATIX.Devices.Configs.Design.ConfigurationDisplayPath("User\\Inputs")]
    public sealed class O2 : DORLATIX.Devices.Configs.BinaryConfiguration
    {
        #region Properties

        /// <summary>
        /// The default value for the 'Size' setting.
        /// </summary>
        public const uint DefaultSize = 71;

        /// <summary>
        /// The size in bytes of the O2 configuration.
        /// </summary>
        [Category("Version")]
        [DisplayName("Size")]
        [Description("The size in bytes of the O2 configuration.")]
        public uint Size { get; set; }

        /// <summary>
        /// Holds the number of O2 channels that are contained in the O2 sensor configuration.
        /// </summary>
        [Category("Channels")]
        [DisplayName("Number of Channels")]
        [Description("The number of O2 channels configured. (0-2)")]
        public byte NumberOfChannels { get; set; }

        /// <summary>
        /// Holds the sample rate in milliseconds for the O2 temperature measurement.
        /// </summary>
        [Category("Temperature")]
        [DisplayName("Temperature Sample Rate")]
        [Description("The sample rate in milliseconds for the O2 temperature measurement.")]
        public UInt16 TemperatureSampleRate { get; set; }

        /// <summary>
        /// Holds the amount of raw temperature measurements that are averaged together to return the final temperature measurement.
        /// </summary>
        [Category("Temperature")]
        [DisplayName("Temperature Average Count")]
        [Description("The number of raw temperature measurements averaged to produce final temperature measurement.")]
        public byte TemperatureAverageCount { get; set; }

        /// <summary>
        /// Holds the sample rate in milliseconds for the O2 ADC measurement.
        /// </summary>
        [Category("ADC")]
        [DisplayName("ADC Sample Rate")]
        [Description("The sample rate in milliseconds for the O2 analog voltage measurement.")]
        public UInt16 ADCSampleRate { get; set; }

        /// <summary>
        /// The amount of raw O2 analog measurements that are averaged together to return the final O2 analog measurement.
        /// </summary>
        [Category("ADC")]
        [DisplayName("ADC Average Count")]
        [Description("The number of raw O2 analog measurements averaged to produce final O2 analog measurement.")]
        public byte ADCAverageCount { get; set; }

        /// <summary>
        /// Holds the resistance in ohms for the resistor used to measure the impedance of the O2 sensor.
        /// </summary>
        [Category("Value")]
        [DisplayName("Resistance")]
        [Description("The resistance in ohms for the resistor used to measure the impedance of the O2 sensor.")]
        public uint Resistance { get; set; }

        /// <summary>
        /// Holds the minimum allowable voltage for the 'TargetVoltage' metric for an O2 channel.
        /// </summary>
        [Category("Value")]
        [DisplayName("Minimum Target Voltage")]
        [Description("The minimum allowable voltage for the 'TargetVoltage' setting for an O2 channel.")]
        public float MinimumTargetVoltage { get; set; }

        /// <summary>
        /// Holds the maximum allowable voltage for the 'TargetVoltage' metric for an O2 channel.
        /// </summary>
        [Category("Value")]
        [DisplayName("Maximum Target Voltage")]
        [Description("The maximum allowable voltage for the 'TargetVoltage' setting for an O2 channel.")]
        public float MaximumTargetVoltage { get; set; }

        /// <summary>
        /// Holds the configuration for the 1st O2 channel.
        /// </summary>
        [Category("Channels")]
        [DisplayName("O2 1")]
        [Description("The configurations for the first O2 channel.")]
        public O2Channel Channel1 { get; private set; }

        /// <summary>
        /// Holds the configuration for the 2nd O2 channel.
        /// </summary>
        [Category("Channels")]
        [DisplayName("O2 2")]
        [Description("The configurations for the second O2 channel.")]
        public O2Channel Channel2 { get; private set; }

        #endregion Properties


        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="O2" /> class.
        /// </summary>
        public O2()
        {
            // Both channels have private setters and are loaded and saved in place. They must
            // exist before DeserializeBinary or SerializeBinary runs.
            this.Channel1 = new O2Channel();
            this.Channel2 = new O2Channel();
        }

        #endregion Public Constructors

        #region Methods

        /// <summary>
        /// Resets this instance to its default state.
        /// </summary>
        public override void Default()
        {
            // Only Size is reset; every other setting keeps its value.
            this.Size = O2.DefaultSize;
        }

        /// <summary>
        /// Deserializes the specified data arrary to the properties of this instance.
        /// </summary>
        /// <param name="data">The array to deserialize.</param>
        public override void DeserializeBinary(byte[] data)
        {
            //O2 Settings
            this.NumberOfChannels = data.Length >= 5 ? data[4] : (byte)0;

            // Each scalar field is zero when the array ends before it. Bytes 0-3 (Size) are not
            // read.
            this.TemperatureSampleRate = data.Length >= 7 ? BitConverter.ToUInt16(data, 5) : (ushort)0;
            this.TemperatureAverageCount = data.Length >= 8 ? data[7] : (byte)0;

            this.ADCSampleRate = data.Length >= 10 ? BitConverter.ToUInt16(data, 8) : (ushort)0;
            this.ADCAverageCount = data.Length >= 11 ? data[10] : (byte)0;

            //O2 Channel 1 / 2 Settings
            byte[] o2ChannelBytes = new byte[26];
            // A channel loads only when its whole 26-byte block is present. A shorter array leaves
            // that channel with its previous values instead of zeroing it, unlike the scalar
            // fields.
            if (data.Length >= 37)
            {
                Array.Copy(data, 11, o2ChannelBytes, 0, 26);
                this.Channel1.DeserializeBinary(o2ChannelBytes);
            }

            if (data.Length >= 63)
            {
                // The buffer is reused for channel 2. Each copy overwrites all 26 bytes before the
                // channel reads them, and O2Channel only reads values out of it.
                Array.Copy(data, 37, o2ChannelBytes, 0, 26);
                this.Channel2.DeserializeBinary(o2ChannelBytes);
            }

            //O2 ADC Settings
            this.Resistance = data.Length >= 67 ? BitConverter.ToUInt32(data, 63) : (uint)0;
            // Stored as unsigned millivolts, so 1250 reads as 1.25 V. The two bytes span 0 to
            // 65.535 V.
            this.MinimumTargetVoltage = data.Length >= 69 ? (float)Math.Round(((float)BitConverter.ToUInt16(data, 67)) / 1000, 3) : 0;
            this.MaximumTargetVoltage = data.Length >= 71 ? (float)Math.Round(((float)BitConverter.ToUInt16(data, 69)) / 1000, 3) : 0;
        }

        /// <summary>
        /// Serializes the properites of this instance to an array.
        /// </summary>
        public override byte[] SerializeBinary()
        {
            // The array is always DefaultSize bytes. Size is written separately at offset 0 and
            // can differ.
            Byte[] result = new Byte[O2.DefaultSize];

            BitConverter.GetBytes(this.Size).CopyTo(result, 0);
            result[4] = this.NumberOfChannels;

            BitConverter.GetBytes(this.TemperatureSampleRate).CopyTo(result, 5);
            result[7] = this.TemperatureAverageCount;

            BitConverter.GetBytes(this.ADCSampleRate).CopyTo(result, 8);
            result[10] = this.ADCAverageCount;

            //Copy the serialized O2 Channel data from channel 1
            this.Channel1.SerializeBinary().CopyTo(result, 11);

            //Copy the serialized O2 Channel data from channel 2
            this.Channel2.SerializeBinary().CopyTo(result, 37);

            BitConverter.GetBytes(this.Resistance).CopyTo(result, 63);
            // Math.Round to three decimals does not produce a whole number, so the UInt16 cast
            // drops any fraction left. For example, 1.2507 V scales to about 1250.7 and is written
            // as 1250. Values below zero or above 65.535 V do not fit the field.
            BitConverter.GetBytes((UInt16)Math.Round((float)(this.MinimumTargetVoltage * 1000), 3)).CopyTo(result, 67);
            BitConverter.GetBytes((UInt16)Math.Round((float)(this.MaximumTargetVoltage * 1000), 3)).CopyTo(result, 69);

            return result;
        }

        #endregion Methods
    }

    /// <summary>
    /// One O2 channel, stored as a fixed 26-byte block of thirteen UInt16 values. Voltages are in
    /// millivolts and the two slopes are raw. The block order differs from the declaration order:
    /// HotVoltage precedes ColdVoltage, and DefaultTargetVoltage comes last at 24-25.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class O2Channel : DORLATIX.Devices.Configs.BinaryConfiguration
    {
        [DisplayName("Cold Offset Voltage")]
        [Description("The offset in volts applied to the O2 output while the sensor is considered cold.")]
        public float ColdOffsetVoltage { get; set; }

        [DisplayName("Hot Offset Voltage")]
        [Description("The offset in volts applied to the O2 output while the sensor is considered hot.")]
        public float HotOffsetVoltage { get; set; }

        [DisplayName("Cold Voltage")]
        [Description("The voltage threshold that the temperature measurement uses to determine the sensor is cold.")]
        public float ColdVoltage { get; set; }

        [DisplayName("Hot Voltage")]
        [Description("The voltage threshold that the temperature measurement uses to determine the sensor is hot.")]
        public float HotVoltage { get; set; }

        [DisplayName("Hysteresis Voltage")]
        [Description("The amount of hysteresis in volts between the sensor being considered hot and cold.")]
        public float HysteresisVoltage { get; set; }

        [DisplayName("Lean Slope")]
        [Description("The amount of gain (aggressiveness) used to drive the output to the lean state.")]
        public UInt16 LeanSlope { get; set; }

        [DisplayName("Rich Slope")]
        [Description("The amount of gain (aggressiveness) used to drive the output to the rich state.")]
        public UInt16 RichSlope { get; set; }

        [DisplayName("ECU Target Voltage")]
        [Description("The voltage used by the ECU to determine the rich/lean state from the sensor.")]
        public float ECUTargetVoltage { get; set; }

        [DisplayName("Target Voltage")]
        [Description("The voltage for the output to switch the rich/lean state about.")]
        public float TargetVoltage { get; set; }

        [DisplayName("Default Target Voltage")]
        [Description("The default value for 'TargetVoltage'.")]
        public float DefaultTargetVoltage { get; set; }

        [DisplayName("Minimum Output Voltage")]
        [Description("The minimum (clamp) allowable voltage for the output signal.")]
        public float MinimumOutputVoltage { get; set; }

        [DisplayName("Maximum Output Voltage")]
        [Description("The maximum (clamp) allowable voltage for the output signal.")]
        public float MaximumOutputVoltage { get; set; }

        [DisplayName("Sensor Ready Voltage")]
        [Description("The voltage threshold from the temperature measurement to determine the sensor is ready for use.")]
        public float SensorReadyVoltage { get; set; }

        public override void DeserializeBinary(byte[] data)
        {
            // data must hold at least 26 bytes. There is no length fallback here, so BitConverter
            // throws on a shorter array. A stored 450 reads as 0.45 V.
            this.ColdOffsetVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 0)) / 1000, 3);
            this.HotOffsetVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 2)) / 1000, 3);

            // Offset 4 is HotVoltage and offset 6 is ColdVoltage, and SerializeBinary uses the
            // same order. Changing only one side would swap the two thresholds.
            this.HotVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 4)) / 1000, 3);
            this.ColdVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 6)) / 1000, 3);

            this.HysteresisVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 8)) / 1000, 3);

            // The slopes are copied as raw UInt16 values, with no millivolt scaling.
            this.LeanSlope = BitConverter.ToUInt16(data, 10);
            this.RichSlope = BitConverter.ToUInt16(data, 12);

            this.ECUTargetVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 14)) / 1000, 3);
            this.TargetVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 16)) / 1000, 3);

            this.MinimumOutputVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 18)) / 1000, 3);
            this.MaximumOutputVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 20)) / 1000, 3);

            this.SensorReadyVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 22)) / 1000, 3);
            this.DefaultTargetVoltage = (float)Math.Round(((float)BitConverter.ToUInt16(data, 24)) / 1000, 3);
        }

        public override byte[] SerializeBinary()
        {
            // The size is 26 to fill exactly the blocks O2 reserves at offsets 11 and 37. Any
            // other size would shift or overrun the fields after each channel.
            Byte[] result = new Byte[26];

            // Same millivolt conversion as in O2. The cast drops any fraction left after scaling,
            // and the field holds 0 to 65.535 V.
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.ColdOffsetVoltage * 1000), 3))).CopyTo(result, 0);
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.HotOffsetVoltage * 1000), 3))).CopyTo(result, 2);

            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.HotVoltage * 1000), 3))).CopyTo(result, 4);
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.ColdVoltage * 1000), 3))).CopyTo(result, 6);

            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.HysteresisVoltage * 1000), 3))).CopyTo(result, 8);

            BitConverter.GetBytes(this.LeanSlope).CopyTo(result, 10);
            BitConverter.GetBytes(this.RichSlope).CopyTo(result, 12);

            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.ECUTargetVoltage * 1000), 3))).CopyTo(result, 14);
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.TargetVoltage * 1000), 3))).CopyTo(result, 16);

            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.MinimumOutputVoltage * 1000), 3))).CopyTo(result, 18);
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.MaximumOutputVoltage * 1000), 3))).CopyTo(result, 20);

            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.SensorReadyVoltage * 1000), 3))).CopyTo(result, 22);
            BitConverter.GetBytes((UInt16)(Math.Round((float)(this.DefaultTargetVoltage * 1000), 3))).CopyTo(result, 24);

            return result;
        }
    }
}
