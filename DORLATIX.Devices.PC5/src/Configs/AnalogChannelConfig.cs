using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

//imports for visual studio intellisense
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Analog channel configuration information for the base pc5 product family.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class AnalogChannelConfig : BinaryConfiguration
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AnalogChannelConfig()
        {
        }

        /// <summary>
        /// Specified whether the analog channel is enabled.
        /// </summary>
        [DisplayName("Enabled")]
        [Description("Specifies whether the analog channel should be enabled.")]
        [TypeConverter(typeof(BoolYesNoTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// Specifed the channel that the voltage is sampled on.
        /// </summary>
        [DisplayName("Processor Channel")]
        [Description("Specifies the processor channel that is used for this analog channel.")]
        public AnalogProcessorChannel ProcessorChannel { get; set; }

        /// <summary>
        /// Specified the maximum tick count allowed.
        /// </summary>
        [DisplayName("Maximum Ticks")]
        [Description("Specifies the maximum allowable tick count for the analog channel.")]
        public ushort MaximumTicks { get; set; }

        /// <summary>
        /// Specified the minimum tick count allowed.
        /// </summary>
        [DisplayName("Minimum Ticks")]
        [Description("Specifies the minimum allowable tick count for the analog channel.")]
        public ushort MinimumTicks { get; set; }

        /// <summary>
        /// Specified the maximum voltage allowed when the maximum tick count is reached.
        /// </summary>
        [DisplayName("Maximum Voltage")]
        [Description("Specifies the maximum voltage in volts for the analog channel when it is at its maximum tic count.")]
        public float MaximumVoltage { get; set; }

        /// <summary>
        /// Specified the minimum voltage allowed when the minimum tick count is reached.
        /// </summary>
        [DisplayName("Minimum Voltage")]
        [Description("Specifies the minimum voltage in volts for the analog channel when it is at its minimum tic count.")]
        public float MinimumVoltage { get; set; }

        /// <see cref="BinaryConfiguration.DeserializeBinary"/>
        public override void DeserializeBinary(byte[] data)
        {
            //	bit layout of the data:
            //-------------------------
            //[0] - flags {enabled}
            //[1] - processor channel enum
            //[2,3] - minimum tick count (uint16)
            //[4,5] - maximum tick count (uint16)
            //[6,7] - minimum voltage in mv (uint16)
            //[8,9] - maximum voltage in mv (uint16)

            Enabled = (data.Length >= 5 ? (data[0] & 0x01) != 0 : false);
            // Only the enabled flag checks the buffer length; every field below reads its bytes
            // without a check, so a buffer shorter than 10 bytes throws here or further down.
            ProcessorChannel = (AnalogProcessorChannel)data[1];
            // Tick counts and voltages are read with the host's byte order through BitConverter,
            // which matches the writes in SerializeBinary.
            MinimumTicks = BitConverter.ToUInt16(data, 2);
            MaximumTicks = BitConverter.ToUInt16(data, 4);
            // Voltages are stored as whole millivolts, so 3300 in bytes 6 and 7 gives 3.3 volts.
            MinimumVoltage = BitConverter.ToUInt16(data, 6) / 1000f;
            MaximumVoltage = BitConverter.ToUInt16(data, 8) / 1000f;
        }

        /// <see cref="BinaryConfiguration.SerializeBinary"/>
        public override byte[] SerializeBinary()
        {
            //make the data
            byte[] data = new byte[10];

            //add enabled flag
            if (this.Enabled)
                data[0] = 0x01;
            else
                data[0] = 0x00;

            //add processor channel
            data[1] = (byte)this.ProcessorChannel;

            //add tick counts
            BitConverter.GetBytes(this.MinimumTicks).CopyTo(data, 2);
            // Minimum goes at offset 2 and maximum at offset 4, the same order DeserializeBinary
            // reads them back.
            BitConverter.GetBytes(this.MaximumTicks).CopyTo(data, 4);

            //add the minimum and maximum voltage in millivolts, an increment 
            //of 0.0005 is added for rounding, in case of float to int truncation
            BitConverter.GetBytes((ushort)((this.MinimumVoltage + 0.0005f) * 1000)).CopyTo(data, 6);
            // The cast to ushort drops the fraction, so 4.9999 volts becomes 5000.4 and then 5000
            // millivolts. A negative voltage, or one above 65.535 volts, does not fit in a ushort.
            BitConverter.GetBytes((ushort)((this.MaximumVoltage + 0.0005f) * 1000)).CopyTo(data, 8);

            // The array is always 10 bytes, so a round trip through DeserializeBinary reads back
            // every field.
            return (data);
        }
    }
}
