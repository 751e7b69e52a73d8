/*
 * Holds a rate, a channel count and two digital channel setups, and maps them to a 37-byte record.
 * Size sits in bytes 0-3, Rate in 4-7 and NumChannels at 8, then two 14-byte DigitalChannelConfig
 * records follow at 9 and 23. Digital slices or assembles those records and hands each one to its
 * channel object, which does the per-field work.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	[DisplayName("Digital")]
	[ConfigurationDisplayPath("System\\Inputs")]
	public sealed class Digital : BinaryConfiguration
	{
		/// <summary>
		/// Nine header bytes (4 + 4 + 1) plus two 14-byte channel records: 9 + 28 = 37.
		/// </summary>
		public const uint DefaultSize = 37;

		[Category("Version")]
		[Description("The size in bytes of the DAC configuration.")]
		public uint Size { get; set; }

		[Category("Value")]
		[Description("The base freguency of the PWM generation for the DAC.")]
		public uint Rate { get; set; }

		[Category("Channels")]
		[Description("The number of configured enabled digital channels.")]
		public byte NumChannels { get; set; }
		
		[Category("Channels")]
		[DisplayName("Digital 1")]
		[Description("Provides configuration setup for the first digital channel.")]
		[ReadOnly(true)]
		public DigitalChannelConfig Channel1 { get; private set; }

		[Category("Channels")]
		[DisplayName("Digital 2")]
		[Description("Provides configuration setup for the second digital channel.")]
		[ReadOnly(true)]
		public DigitalChannelConfig Channel2 { get; private set; }
		
		/// <summary>
		/// The two channel objects are created once here and only changed in place afterwards,
		/// since their setters are private.
		/// </summary>
		public Digital()
		{
			Channel1 = new DigitalChannelConfig();
			Channel2 = new DigitalChannelConfig();
		}

		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary(byte[] data)
		{
			Rate = data.Length >= 8 ? BitConverter.ToUInt32(data, 4) : 0;
			NumChannels = data.Length >= 9 ? data[8] : (byte)0;

			// One 14-byte buffer is reused for both channels; this works because the channel's
			// DeserializeBinary copies every value out into properties before the buffer is
			// refilled.
			var buffer = new byte[14];
			// A channel is read only when its whole 14-byte slice is present; a shorter buffer
			// leaves that channel's existing values untouched.
			if(data.Length >= 23)
			{
				Array.Copy(data, 9, buffer, 0, buffer.Length);
				Channel1.DeserializeBinary(buffer);
			}
			if(data.Length >= 37)
			{
				Array.Copy(data, 23, buffer, 0, buffer.Length);
				Channel2.DeserializeBinary(buffer);
			}
		}

		public override byte[] SerializeBinary()
		{
			var data = new byte[DefaultSize];

			BitConverter.GetBytes(Size).CopyTo(data, 0);
			BitConverter.GetBytes(Rate).CopyTo(data, 4);
			data[8] = NumChannels;
			Channel1.SerializeBinary().CopyTo(data, 9);
			Channel2.SerializeBinary().CopyTo(data, 23);

			return data;
		}
	}

	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class DigitalChannelConfig : BinaryConfiguration
	{
		[DisplayName("Enabled")]
		[Description("Specifies whether the digital channel should be enabled.")]
		[TypeConverter(typeof(DORLATIX.Design.BoolYesNoTypeConverter))]
		public bool Enabled { get; set; }

		[DisplayName("Processor Channel")]
		[Description("The hardware channel used to implement the digital channel.")]
		public DigitalProcessorChannel ProcessorChannel { get; set; }

		[DisplayName("Minimum Ticks")]
		[Description("The minimum tick value for the digital channel.")]
		public UInt32 MinimumTicks { get; set; }

		[DisplayName("Maximum Ticks")]
		[Description("The maximum tick value for the digital channel.")]
		public UInt32 MaximumTicks { get; set; }

		[DisplayName("Minimum Voltage")]
		[Description("The minimum voltage value for the digital channel.")]
		public float MinimumVoltage { get; set; }

		[DisplayName("Maximum Voltage")]
		[Description("The maximum voltage value for the digital channel.")]
		public float MaximumVoltage { get; set; }

		public override void DeserializeBinary(byte[] data)
		{
			// The buffer must hold at least 14 bytes, or the 16-bit reads at the end throw;
			// voltages are stored as whole millivolts, so a raw 2500 reads as 2.5.
			Enabled = (data[0] & 0x01) != 0;
			ProcessorChannel = (DigitalProcessorChannel)data[1];
			MinimumTicks = BitConverter.ToUInt32(data, 2);
			MaximumTicks = BitConverter.ToUInt32(data, 6);
			MinimumVoltage = BitConverter.ToUInt16(data, 10) / 1000.0f;
			MaximumVoltage = BitConverter.ToUInt16(data, 12) / 1000.0f;
		}

		public override byte[] SerializeBinary()
		{
			var data = new byte[14];

			data[0] = (byte)(Enabled ? 0x01 : 0x00);
			data[1] = (byte)ProcessorChannel;
			BitConverter.GetBytes(MinimumTicks).CopyTo(data, 2);
			BitConverter.GetBytes(MaximumTicks).CopyTo(data, 6);
			// Adding half a millivolt before scaling turns the truncating cast into rounding to
			// the nearest millivolt: 2.4996 V becomes 2500 rather than 2499.
			BitConverter.GetBytes((UInt16)((MinimumVoltage + 0.0005f) * 1000.0f)).CopyTo(data, 10);
			BitConverter.GetBytes((UInt16)((MaximumVoltage + 0.0005f) * 1000.0f)).CopyTo(data, 12);

			return data;
		}
	}
}
