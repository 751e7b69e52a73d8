/*
 * Holds four on/off channel flags and maps them to an 8-byte record, with Size in bytes 0-3 and
 * one byte per channel at offsets 4 to 7. DeserializeBinary reads a flag only when its byte
 * exists, and SerializeBinary always emits the full 8 bytes whatever Size holds.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [DisplayName("High Voltage Flyback")]
    [ConfigurationDisplayPath("System\\Inputs")]
    public sealed class HVFlyback : BinaryConfiguration
    {
        /// <summary>
        /// Four bytes of Size plus one byte for each of the four channels.
        /// </summary>
        public const uint DefaultSize = 8;

        [Category("Version")]
        [DisplayName("Size")]
		[Description("The size in bytes of the high voltage flyback configuration.")]
		public uint Size { get; set; }

        [Category("Channels")]
        [DisplayName("High Voltage Flyback 1 Enabled")]
        [Description("Specifies whether the high voltage flyback channel 1 should be enabled.")]
        [TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
        public bool Enabled0 { get; set; }

        [Category("Channels")]
        [DisplayName("High Voltage Flyback 2 Enabled")]
        [Description("Specifies whether the high voltage flyback channel 2 should be enabled.")]
        [TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
        public bool Enabled1 { get; set; }

        [Category("Channels")]
        [DisplayName("High Voltage Flyback 3 Enabled")]
        [Description("Specifies whether the high voltage flyback channel 3 should be enabled.")]
        [TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
        public bool Enabled2 { get; set; }

        [Category("Channels")]
        [DisplayName("High Voltage Flyback 4 Enabled")]
        [Description("Specifies whether the high voltage flyback channel 4 should be enabled.")]
        [TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
        public bool Enabled3 { get; set; }
		
		public HVFlyback()
        {
		}

		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary(byte[] data)
		{
            // Only bit 0 of each channel byte counts, so 0x03 reads as enabled and 0x02 as
            // disabled; a buffer too short to hold a channel's byte leaves that channel disabled.
            Enabled0 = data.Length >= 5? (data[4] & 0x01) != 0 : false;
            Enabled1 = data.Length >= 6? (data[5] & 0x01) != 0 : false;
            Enabled2 = data.Length >= 7? (data[6] & 0x01) != 0 : false;
            Enabled3 = data.Length >= 8? (data[7] & 0x01) != 0 : false;
		}

		public override byte[] SerializeBinary()
		{
			// The length comes from DefaultSize rather than Size, so the record is 8 bytes even
			// when Size holds another value.
			var data = new byte[DefaultSize];

			BitConverter.GetBytes(Size).CopyTo(data, 0);
            
            if(Enabled0)
            {
                // Writing 0x01 or 0x00 means the other bits of each channel byte always go out as
                // zero.
                data[4] = 0x01;
            }
            else
            {
                data[4] = 0x00;
            }

            if(Enabled1)
            {
                data[5] = 0x01;
            }
            else
            {
                data[5] = 0x00;
            }

            if(Enabled2)
            {
                data[6] = 0x01;
            }
            else
            {
                data[6] = 0x00;
            }

            if(Enabled3)
            {
                data[7] = 0x01;
            }
            else
            {
                data[7] = 0x00;
            }

			return data;
		}
	}
}
