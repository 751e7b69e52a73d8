/*
 * Holds a multimap mode plus one user map position and ten hardware-switch map positions, each one
 * byte, and maps them to a 16-byte record. Bytes 0-3 carry Size, byte 4 the mode, byte 5 the user
 * position and bytes 6-15 hardware positions 1 to 10 in order. DeserializeBinary and
 * SerializeBinary use these same offsets, so a change to one must be mirrored in the other.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	[DisplayName("Multi Map")]
	[ConfigurationDisplayPath("System\\Setup")]
	public sealed class MultiMap : BinaryConfiguration
	{
		/// <summary>
		/// Four bytes of Size, one of Mode, one user position and ten hardware positions: 4 + 1 + 1
		/// + 10 = 16.
		/// </summary>
		public const uint DefaultSize = 16;

		[Category("Version")]
		[DisplayName("Size")]
		[Description("The size in bytes of the multiple configuration.")]
		public uint Size { get; set; }

		/// <summary>
		/// Held in the record as a single byte, so only its numeric value is kept.
		/// </summary>
		[Category("Mode")]
		[DisplayName("Mode")]
		[Description("The mode of operation for the multimap module.")]
		public MultiMapMode Mode { get; set; }
		
		/// <summary>
		/// Stored and written whatever Mode is set to; nothing in this class checks Mode before
		/// using it.
		/// </summary>
		[Category("Map Position")]
		[DisplayName("User Map Position")]
		[Description("The target map position desired by the user when Mode=UserControl.")]
		public byte UserMapPosition { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 1")]
		[Description("The target map position for the first hardware switch position.")]
		public byte HardwareMapPosition1 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 2")]
		[Description("The target map position for the second hardware switch position.")]
		public byte HardwareMapPosition2 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 3")]
		[Description("The target map position for the third hardware switch position.")]
		public byte HardwareMapPosition3 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 4")]
		[Description("The target map position for the fourth hardware switch position.")]
		public byte HardwareMapPosition4 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 5")]
		[Description("The target map position for the fifth hardware switch position.")]
		public byte HardwareMapPosition5 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 6")]
		[Description("The target map position for the sixth hardware switch position.")]
		public byte HardwareMapPosition6 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 7")]
		[Description("The target map position for the seventh hardware switch position.")]
		public byte HardwareMapPosition7 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 8")]
		[Description("The target map position for the eighth hardware switch position.")]
		public byte HardwareMapPosition8 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 9")]
		[Description("The target map position for the ninth hardware switch position.")]
		public byte HardwareMapPosition9 { get; set; }

		[Category("Map Position")]
		[DisplayName("Hardware Map Position 10")]
		[Description("The target map position for the tenth hardware switch position.")]
		public byte HardwareMapPosition10 { get; set; }

		public MultiMap()
		{
		}

		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary(byte[] data)
		{
			// Mode is cast straight from the byte, so a byte with no matching MultiMapMode member
			// still yields that numeric value rather than failing.
			Mode = (MultiMapMode)(data.Length >= 5 ? data[4] : 0);
			// Each field falls back to 0 when the buffer ends before its offset; a 10-byte buffer,
			// for example, fills Mode, the user position and hardware positions 1 to 4, and
			// positions 5 to 10 become 0.
			UserMapPosition = data.Length >= 6 ? data[5] : (byte)0;
			HardwareMapPosition1 = data.Length >= 7 ? data[6] : (byte)0;
			HardwareMapPosition2 = data.Length >= 8 ? data[7] : (byte)0;
			HardwareMapPosition3 = data.Length >= 9 ? data[8] : (byte)0;
			HardwareMapPosition4 = data.Length >= 10 ? data[9] : (byte)0;
			HardwareMapPosition5 = data.Length >= 11 ? data[10] : (byte)0;
			HardwareMapPosition6 = data.Length >= 12 ? data[11] : (byte)0;
			HardwareMapPosition7 = data.Length >= 13 ? data[12] : (byte)0;
			HardwareMapPosition8 = data.Length >= 14 ? data[13] : (byte)0;
			HardwareMapPosition9 = data.Length >= 15 ? data[14] : (byte)0;
			HardwareMapPosition10 = data.Length >= 16 ? data[15] : (byte)0;
		}

		public override byte[] SerializeBinary()
		{
			// The record is always 16 bytes long, taken from DefaultSize rather than from Size.
			var data = new byte[DefaultSize];

			BitConverter.GetBytes(Size).CopyTo(data, 0);
			// Mode goes out as one byte, matching the single byte read back in DeserializeBinary.
			data[4] = (byte)Mode;
			data[5] = UserMapPosition;
			data[6] = HardwareMapPosition1;
			data[7] = HardwareMapPosition2;
			data[8] = HardwareMapPosition3;
			data[9] = HardwareMapPosition4;
			data[10] = HardwareMapPosition5;
			data[11] = HardwareMapPosition6;
			data[12] = HardwareMapPosition7;
			data[13] = HardwareMapPosition8;
			data[14] = HardwareMapPosition9;
			data[15] = HardwareMapPosition10;

			return data;
		}
	}
}
