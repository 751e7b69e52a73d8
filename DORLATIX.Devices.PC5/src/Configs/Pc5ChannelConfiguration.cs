/*
 * Holds the timing, filtering and flag settings for one channel as a fixed 25-byte record.
 * DeserializeBinary and SerializeBinary share these offsets: mode at 0, three 16-bit times at 1-6,
 * start count and multiplier at 7-8, both filters packed into byte 9, three more 16-bit values at
 * 10-15, trim at 16, TDC degree at 17-20 and the flag word at 21-24. ChannelConfigurationFlags
 * names single bits of that flag word.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class ChannelConfiguration : BinaryConfiguration
	{
		[DisplayName("Mode")]
		[Description("The mode for the channel (piggyback vs ecu).")]
		public ChannelMode Mode { get; set; }

		[DisplayName("Offset")]
		[Description("The amount of time in microseconds between the time a fuel injector is turned on and fuel being applied.")]
		public UInt16 Offset { get; set; }

		[DisplayName("Clamp")]
		[Description("The amount of time in microseconds to add to a fuel pulse to compensate for clamping of the flyback.")]
		public UInt16 Clamp { get; set; }

		[DisplayName("Delay")]
		[Description("The amount of time in microseconds to delay a fuel output with respect to the input.")]
		public UInt16 Delay { get; set; }

		[DisplayName("Start Count")]
		[Description("The number of events to pass through with no change before applying adjustments.")]
		public byte StartCount { get; set; }

		[DisplayName("RPM Multiplier")]
		[Description("The multiplier to scale frequency of the channel into engine rpm.")]
		public byte RPMMultiplier { get; set; }

		[DisplayName("RPM Filter")]
		[Description("The aggressiveness of the rpm filter. (0=off, 1=most aggressive, 15=least aggressive)")]
		public byte RPMFilter { get; set; }

		[DisplayName("Accel Filter")]
		[Description("The aggressiveness of the accel pump event filter. (0=off, 1=most aggressive, 15=least aggressive)")]
		public byte AccelFilter { get; set; }

		[DisplayName("Timeout")]
		[Description("The timeout in milliseconds that if no input occurs, the channel will clear and reset.")]
		public UInt16 Timeout { get; set; }

		[DisplayName("Toggle Off Time")]
		[Description("The amount of time in microseconds the output is OFF to create a simulated flyback.")]
		public UInt16 ToggleOffTime { get; set; }

		[DisplayName("Toggle On Time")]
		[Description("The amount of time in microseconds the output is ON to create a simulated flyback.")]
		public UInt16 ToggleOnTime { get; set; }

		[DisplayName("Global Trim")]
		[Description("The global trim for the channel. (Not implemented)")]
		public sbyte GlobalTrim { get; set; }

		[DisplayName("TDC Degree")]
		[Description("The pattern based degree that represents top dead center for the channel.")]
		[TypeConverter(typeof(FloatDegreeTypeConverter))]
		public float TDCDegree { get; set; }

		/// <summary>
		/// The Flags object is never replaced after construction; DeserializeBinary assigns its
		/// Value in place, so code holding this object sees the new bits.
		/// </summary>
		[DisplayName("Flags")]
		[Description("The flags for various enables/disables for the channel.")]
		[ReadOnly(true)]
		[TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
		public ChannelConfigurationFlags Flags { get; private set; }

		public ChannelConfiguration()
		{
			Flags = new ChannelConfigurationFlags();

			// Add flags to readonlyproperties so the ConfigurationFlagGroupU32TypeConverter doesnt clone it when setting the value.
			ReadOnlyProperties.Add("Flags");
		}

		public override void DeserializeBinary(byte[] data)
		{
			// There are no length checks here: the buffer must hold all 25 bytes, or the
			// BitConverter reads near the end throw.
			Mode = (ChannelMode)data[0];
			Offset = BitConverter.ToUInt16(data, 1);
			Clamp = BitConverter.ToUInt16(data, 3);
			Delay = BitConverter.ToUInt16(data, 5);
			StartCount = data[7];
			RPMMultiplier = data[8];
			// Byte 9 packs two 4-bit values, the RPM filter in the low nibble and the accel filter
			// in the high one; 0x3A gives RPMFilter 10 and AccelFilter 3.
			RPMFilter = (byte)(data[9] & 0x0F);
			AccelFilter = (byte)((data[9] & 0xF0) >> 4);
			Timeout = BitConverter.ToUInt16(data, 10);
			ToggleOffTime = BitConverter.ToUInt16(data, 12);
			ToggleOnTime = BitConverter.ToUInt16(data, 14);
			// The trim is a signed byte kept as its raw bit pattern, so 0xFB reads as -5.
			GlobalTrim = (sbyte)data[16];
			// TDC degree is stored in hundredths, so a raw 7200 reads back as 72.00.
			TDCDegree = (float)Math.Round((BitConverter.ToUInt32(data, 17) / 100.0f), 2);
			Flags.Value = BitConverter.ToUInt32(data, 21);
		}

		public override byte[] SerializeBinary()
		{
			// One mode byte, three 2-byte times, three single bytes, three more 2-byte values, the
			// trim byte, the 4-byte degree and the 4-byte flag word: 1 + 6 + 3 + 6 + 1 + 4 + 4 =
			// 25.
			var data = new byte[25];

			data[0] = (byte)Mode;
			BitConverter.GetBytes(Offset).CopyTo(data, 1);
			BitConverter.GetBytes(Clamp).CopyTo(data, 3);
			BitConverter.GetBytes(Delay).CopyTo(data, 5);
			data[7] = StartCount;
			data[8] = RPMMultiplier;
			// Each filter is masked to 4 bits before packing, so a value of 17 is stored as 1 and
			// the two nibbles cannot overwrite each other.
			data[9] = (byte)((AccelFilter & 0x0F) << 4 | (RPMFilter & 0x0F));
			BitConverter.GetBytes(Timeout).CopyTo(data, 10);
			BitConverter.GetBytes(ToggleOffTime).CopyTo(data, 12);
			BitConverter.GetBytes(ToggleOnTime).CopyTo(data, 14);
			data[16] = (byte)GlobalTrim;
			// Multiplying by 100 and casting truncates, so 72.345 is stored as 7234.
			BitConverter.GetBytes((uint)(TDCDegree * 100.0f)).CopyTo(data, 17);
			BitConverter.GetBytes(Flags.Value).CopyTo(data, 21);

			return data;
		}
	}

	/// <summary>
	/// Names the low four bits of the channel's 32-bit flag word, bits 0 to 3, each read and
	/// written through GetFlag and SetFlag of the base group.
	/// </summary>
	public sealed class ChannelConfigurationFlags : ConfigurationFlagGroupU32
	{
		public ChannelConfigurationFlags()
		{
		}

		public ChannelConfigurationFlags(byte value)
			: base(value)
		{
		}

		[DisplayName("Off Edge Toggle Enabled")]
		[Description("Specifies whther the off edge toggle for the channel is enabled. (Will turn off output to generate a simulated flyback)")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool OffEdgeToggle
		{
			get { return GetFlag(0); }
			set { SetFlag(0, value); }
		}

		[DisplayName("On Edge Toggle Enabled")]
		[Description("Specifies whether the on edge toggle for the channel is enabled. (Will turn on output to generate a simulated flyback)")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool OnEdgeToggle
		{
			get { return GetFlag(1); }
			set { SetFlag(1, value); }
		}

		[DisplayName("Use Divider Enabled")]
		[Description("Specifies whether the 'RPMMultiplier' for the channel as an rpm divider is enabled.")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool UseDivider
		{
			get { return GetFlag(2); }
			set { SetFlag(2, value); }
		}

		[DisplayName("High Current Ignition Enable")]
		[Description("Specifies whether the High Current Circuitry is enabled for this channel")]
		[TypeConverter(typeof(BoolYesNoTypeConverter))]
		public bool HighCurrentOn
		{
			get { return GetFlag(3); }
			set { SetFlag(3, value); }
		}

	}
}
