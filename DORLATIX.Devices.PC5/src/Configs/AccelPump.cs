/*
 * Converts the 10-byte accelerator pump block between raw bytes and editable properties.
 * DeserializeBinary fills the properties from a block that may be short. SerializeBinary always
 * builds a full 10-byte block from them, so a short block read and then written comes back 10
 * bytes long, with zeros for the fields it lacked. Default only sets Size, and DeserializeBinary
 * does not read Size back.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The accelerator pump: 10 bytes. Size at 0-3, Mode at 4, the TPS rate-of-change trigger in
	/// tenths at 5-6, Duration (engine revolutions) at 7-8 and the signed fuel Adjustment at 9.
	/// </summary>
	[DisplayName("Accel Pump"), ConfigurationDisplayPath("User\\Features")]
	public sealed class AccelPump : BinaryConfiguration
	{
		/// <summary>
		/// The length of every block SerializeBinary builds, and the Size that Default writes.
		/// </summary>
		public const UInt32 DefaultSize = 10;

		[Category("Version"), DisplayName("Size")]
		[Description("The size in bytes of the accel pump configuration.")]
		public UInt32 Size { get; set; }

		[Category("Mode"), DisplayName("Mode")]
		[Description("The operating mode of the accelerator pump.")]
		public AccelPumpMode Mode { get; set; }

		[Category("Trigger"), DisplayName("Rate-of-Change Trigger")]
		[Description("The throttle position rate of change that triggers the accelerator pump.")]
		public float RateOfChangeTrigger { get; set; }

		[Category("Fuel"), DisplayName("Duration")]
		[Description("The number of engine revolutions the fuel adjustment is applied for.")]
		public UInt16 Duration { get; set; }

		[Category("Fuel"), DisplayName("Adjustment")]
		[Description("The fuel adjustment applied while the accelerator pump is active.")]
		[TypeConverter(typeof(SBytePercentTypeConverter))]
		public SByte Adjustment { get; set; }

		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary(byte[] data)
		{
			// Each field is read only when the block reaches its last byte; otherwise it becomes
			// 0. So a 7-byte block gives Mode and the trigger, but a zero Duration and Adjustment.
			Mode = (AccelPumpMode)(data.Length >= 5 ? data[4] : 0);
			// 125 reads as 12.5.
			RateOfChangeTrigger = data.Length >= 7 ? (float)Math.Round(BitConverter.ToUInt16(data, 5) / 10F, 1) : 0F;
			Duration = data.Length >= 9 ? BitConverter.ToUInt16(data, 7) : (UInt16)0;
			// The byte is reinterpreted as signed, so 251 reads as -5.
			Adjustment = data.Length >= 10 ? (sbyte)data[9] : (sbyte)0;
		}

		public override byte[] SerializeBinary()
		{
			// Integers go out in the machine's byte order, as BitConverter gives them, which is
			// the same order DeserializeBinary reads.
			byte[] data = new byte[DefaultSize];
			BitConverter.GetBytes(Size).CopyTo(data, 0);
			data[4] = (byte)Mode;
			// Adding 0.05 before the truncating cast rounds to the nearest tenth: 12.46 gives
			// 125.1, which is stored as 125 and read back as 12.5.
			BitConverter.GetBytes((UInt16)((RateOfChangeTrigger + 0.05F) * 10F)).CopyTo(data, 5);
			BitConverter.GetBytes(Duration).CopyTo(data, 7);
			// A negative adjustment is stored in two's complement, so -5 becomes 251.
			data[9] = (byte)Adjustment;
			return data;
		}
	}
}
