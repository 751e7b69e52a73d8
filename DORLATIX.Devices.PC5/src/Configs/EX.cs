/*
 * Holds the EX region settings and maps them to a binary record. Bytes 0-3 hold Size, 4-19 the TPS
 * and RPM bounds, 20-21 the flag word and 22-37 four signed change limits. DeserializeBinary fills
 * each property from its offset only when the buffer reaches that far. SerializeBinary writes the
 * same offsets into a buffer Size bytes long, so the two methods must keep one layout.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	[DisplayName( "EX" )]
	[ConfigurationDisplayPath( @"System\Setup" )]
	public sealed class EX : BinaryConfiguration
	{
		/// <summary>
		/// Byte length of the full layout: five 4-byte values, a 2-byte flag word and four 4-byte
		/// limits, 20 + 2 + 16 = 38.
		/// </summary>
		public const uint DefaultSize = 38;

		[Category( "Version" )]
		[DisplayName( "Size" )]
		[Description( "The size in bytes of the EX configuration." )]
		public uint Size { get; set; }

		[Category( "Value" )]
		[DisplayName( "Minimum TPS" )]
		[Description( "The minimum TPS % value used to define the EX region." )]
		[TypeConverter( typeof( FloatPercentTypeConverter ) )]
		public float MinimumTPS { get; set; }

		[Category( "Value" )]
		[DisplayName( "Maximum TPS" )]
		[Description( "The maximum TPS % value used to define the EX region." )]
		[TypeConverter( typeof( FloatPercentTypeConverter ) )]
		public float MaximumTPS { get; set; }

		[Category( "Value" )]
		[DisplayName( "Minimum RPM" )]
		[Description( "The minimum RPM % value used to define the EX region." )]
		[TypeConverter( typeof( UInt32PercentTypeConverter ) )]
		public uint MinimumRPM { get; set; }

		[Category( "Value" )]
		[DisplayName( "Maximum RPM" )]
		[Description( "The maximum RPM % value used to define the EX region." )]
		[TypeConverter( typeof( UInt32PercentTypeConverter ) )]
		public uint MaximumRPM { get; set; }

		[Category("Value")]
		[DisplayName("Ex Flags")]
		[Description("Reserved space for flags.")]
		public ushort exFlags { get; set; }

		[Category("Value")]
		[DisplayName("Maximum Fuel Change")]
		[Description("The maximum fuel change allowed.")]
		public Int32 maxFuelChange { get; set; } = Int32.MaxValue;

		[Category("Value")]
		[DisplayName("Minimum Fuel Change")]
		[Description("The minimum fuel change allowed.")]
		public Int32 minFuelChange { get; set; } = Int32.MinValue;

		[Category("Value")]
		[DisplayName("Maximum Ignition Change")]
		[Description("The maximum ignition change.")]
		public Int32 maxIgnChange { get; set; } = Int32.MaxValue;

		[Category("Value")]
		[DisplayName("Minimum Ignition Change")]
		[Description("The minimum ignition change.")]
		public Int32 minIgnChange { get; set; } = Int32.MinValue;
		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary( byte[] data )
		{
			// TPS percentages are stored as tenths in an unsigned integer, so a raw 455 reads back
			// as 45.5; rounding to one decimal removes float noise left by the division.
			MinimumTPS = data.Length >= 8 ? (float)Math.Round( ( BitConverter.ToUInt32( data, 4 ) / 10.0f ), 1 ) : 0.0f;
			MaximumTPS = data.Length >= 12 ? (float)Math.Round( ( BitConverter.ToUInt32( data, 8 ) / 10.0f ), 1 ) : 0.0f;
			MinimumRPM = data.Length >= 16 ? BitConverter.ToUInt32( data, 12 ) : (uint)0;
			MaximumRPM = data.Length >= 20 ? BitConverter.ToUInt32( data, 16 ) : (uint)0;
			exFlags = 0x00;
			if(data.Length >= 22)
			{
				exFlags = BitConverter.ToUInt16(data, 20);
			}
			// Any limit whose four bytes lie past the end of the buffer is set to 0.
			maxFuelChange = data.Length >= 26 ? BitConverter.ToInt32(data, 22) : 0;
			minFuelChange = data.Length >= 30 ? BitConverter.ToInt32(data, 26) : 0;
			maxIgnChange = data.Length >= 34 ? BitConverter.ToInt32(data, 30) : 0;
			minIgnChange = data.Length >= 38 ? BitConverter.ToInt32(data, 34) : 0;
		}

		public override byte[] SerializeBinary()
		{
			// The buffer length follows Size, not DefaultSize, and Size must be at least 20 for
			// the five fixed copies below to fit.
			var data = new byte[(int)Size];

			BitConverter.GetBytes( Size ).CopyTo( data, 0 );
			// Multiplying by 10 and casting truncates, so 45.56 is stored as 455 and reads back as
			// 45.5.
			BitConverter.GetBytes( (uint)(MinimumTPS * 10.0f) ).CopyTo( data, 4 );
			BitConverter.GetBytes( (uint)(MaximumTPS * 10.0f) ).CopyTo( data, 8 );
			BitConverter.GetBytes( MinimumRPM ).CopyTo( data, 12 );
			BitConverter.GetBytes( MaximumRPM ).CopyTo( data, 16 );
			// The flags and limits are written only when the buffer is long enough for the full
			// 38-byte layout; a shorter Size leaves them out, and any bytes past 38 stay zero.
			if(Size >= DefaultSize)
			{
				BitConverter.GetBytes( exFlags ).CopyTo( data, 20 );
				BitConverter.GetBytes(maxFuelChange).CopyTo(data, 22);
				BitConverter.GetBytes(minFuelChange).CopyTo(data, 26);
				BitConverter.GetBytes(maxIgnChange).CopyTo(data, 30);
				BitConverter.GetBytes(minIgnChange).CopyTo(data, 34);
			}

			return data;
		}
	}
}
