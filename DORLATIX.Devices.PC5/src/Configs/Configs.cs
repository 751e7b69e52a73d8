/*
 * Converts PC5 input configuration blocks between raw byte arrays and editable properties, with
 * every class deriving from BinaryConfiguration and pairing DeserializeBinary with
 * SerializeBinary. Tps and TrimPot are containers: they slice their block into fixed-size pieces
 * and hand each piece to a child entry (TPSTableEntry or TrimPotChannel), which decodes scaled
 * integers into floats. StartFuelTableEntry is a standalone three-byte record. Child entries are
 * created once in the container constructor and filled in place, so a container must be
 * constructed before it is deserialized. Multi-byte values use BitConverter's machine byte order
 * on both read and write.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DORLATIX.Utils;
using DORLATIX.Maps;
using DORLATIX.Design;
using DORLATIX.Devices;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// Three-byte record: temperature as an unsigned count of tenths at offset 0, then one signed
	/// adjustment byte at offset 2.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class StartFuelTableEntry : BinaryConfiguration
	{
		[PC5UserConfigurationDisplayName("Temperature")]
		[PC5UserConfigurationDescription("The temperature used to produce a specified fuel adjustment")]
		[TypeConverter(typeof(FloatDegreeTypeConverter))]
		public float Temperature { get; set; }

		[PC5UserConfigurationDisplayName("Trim")]
		[PC5UserConfigurationDescription("The adjustment used to produce a specified fuel adjustment")]
		[TypeConverter(typeof(BytePercentTypeConverter))]
		public sbyte Adjustment { get; set; }

		public StartFuelTableEntry()
		{
		}

		//*************************************************

		public override void DeserializeBinary(byte[] data)
		{
			// Raw tenths are scaled down, so raw 255 gives 25.5; rounding to one decimal removes
			// float noise from the division. Because the raw word is unsigned, decoded
			// temperatures lie between 0 and 6553.5.
			Temperature = (float)Math.Round((BitConverter.ToUInt16(data, 0) / 10F), 1);
			// Reinterprets the byte as two's complement, so 0xF6 reads back as -10.
			Adjustment = (sbyte)data[2]; //Grab the sbyte
		}

		public override byte[] SerializeBinary()
		{
			byte[] bytes = new byte[3];

			// Adding 0.05 before the truncating cast rounds to the nearest tenth, so 25.46 becomes
			// 25.51 * 10 = 255.1 and stores 255.
			BitConverter.GetBytes((UInt16)((Temperature + 0.05F) * 10F)).CopyTo(bytes, 0);
			// Writes the two's-complement byte, so -10 is stored as 0xF6 and round-trips through
			// the read in DeserializeBinary.
			bytes[2] = (byte)Adjustment;

			return bytes;
		}
	}

	[DisplayName("TPS")]
	[ConfigurationDisplayPath("User\\Inputs")]
	public sealed class Tps : BinaryConfiguration
	{
		/// <summary>
		/// The 52-byte layout is the 4-byte Size, header fields through offset 11, ten voltage
		/// words at 12..31, then ten percent words at 32..51; SerializeBinary always allocates
		/// exactly this many bytes.
		/// </summary>
		public const uint DefaultSize = 52;

		[Category("Version")]
		[DisplayName("Size")]
		[Description("The size in bytes of the throttle position sensor configuration. (Default=52)")]
		public UInt32 Size { get; set; }

		[Category("Value")]
		[DisplayName("Sample Interval")]
		[Description("The time interval in milliseconds between voltage samples for the sensor input.")]
		public UInt16 SampleInterval { get; set; }

		[Category("Value")]
		[DisplayName("Rate-of-Change Interval")]
		[Description("The time interval in milliseconds between samples taken of the sensor input to calculate the rate of change for the TPS signal.")]
		public UInt16 RateOfChangeInterval { get; set; }

		[Category("Analog")]
		[DisplayName("Analog Channel")]
		[Description("The analog channel on the processor that is used to measure the sensor voltage.")]
		public AnalogProcessorChannel AnalogChannel { get; set; }

		[Category("Mode")]
		[DisplayName("Acquistion Mode")]
		[Description("The current operating mode for the throttle position sensor module.")]
		public TPSMode Mode { get; set; }

		[Category("Value")]
		[DisplayName("Average Count")]
		[Description("The number of samples that will be averaged together to produce the TPS value.")]
		public byte AverageCount { get; set; }

		/// <summary>
		/// This class does not check the count; all ten translation slots are read and written
		/// whatever value it holds.
		/// </summary>
		[Category("TPS Translation Table")]
		[DisplayName("Number of Translations")]
		[Description("The number of translations used to translate voltage into tps percent. (2-10)")]
		public byte NumTranslations { get; set; }

		/// <summary>
		/// Marked read-only so the grid cannot replace the entry object; its Voltage and TPS values
		/// are edited by expanding it.
		/// </summary>
		[Category("TPS Translation Table")]
		[DisplayName("Translation 1")]
		[Description("The first translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation1 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 2")]
		[Description("The second translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation2 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 3")]
		[Description("The third translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation3 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 4")]
		[Description("The fourth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation4 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 5")]
		[Description("The fifth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation5 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 6")]
		[Description("The sixth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation6 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 7")]
		[Description("The seventh translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation7 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 8")]
		[Description("The eighth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation8 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 9")]
		[Description("The ninth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation9 { get; private set; }

		[Category("TPS Translation Table")]
		[DisplayName("Translation 10")]
		[Description("The tenth translation voltage and tps percent set.")]
		[ReadOnly(true)]
		public TPSTableEntry TPSTranslation10 { get; private set; }

		/// <summary>
		/// DeserializeBinary fills these entries in place rather than creating new ones, so all ten
		/// must exist before it runs.
		/// </summary>
		public Tps()
		{
			TPSTranslation1 = new TPSTableEntry();
			TPSTranslation2 = new TPSTableEntry();
			TPSTranslation3 = new TPSTableEntry();
			TPSTranslation4 = new TPSTableEntry();
			TPSTranslation5 = new TPSTableEntry();
			TPSTranslation6 = new TPSTableEntry();
			TPSTranslation7 = new TPSTableEntry();
			TPSTranslation8 = new TPSTableEntry();
			TPSTranslation9 = new TPSTableEntry();
			TPSTranslation10 = new TPSTableEntry();
		}

		//************************************************************************

		public override void Default()
		{
			// Only Size is reset; every other field keeps its current value.
			Size = Tps.DefaultSize;
		}

		/// <summary>
		/// Each field is read only when the array reaches its offset and falls back to zero
		/// otherwise. Size at offsets 0..3 is never read back, so it keeps whatever Default or a
		/// caller last assigned.
		/// </summary>
		public override void DeserializeBinary(byte[] data)
		{
			Mode = (TPSMode)(data.Length < 5 ? 0 : data[4]); //Grab an enum byte
			AnalogChannel = (AnalogProcessorChannel)(data.Length < 6 ? 0 : data[5]); //Grab an enum byte
			SampleInterval = data.Length < 7 ? UInt16.MinValue : BitConverter.ToUInt16(data, 6); //Offset 6, size 2
			AverageCount = data.Length < 9 ? (byte)0 : data[8];
			// Offset 9 is unaligned because it follows the one-byte AverageCount at offset 8.
			RateOfChangeInterval = data.Length < 11 ? UInt16.MinValue : BitConverter.ToUInt16(data, 9); //Offset 9, size 2
			NumTranslations = data.Length < 12 ? (byte)0 : data[11];

			//Translations
			byte[] tpsBytes = new byte[4];

			// Translation N needs its voltage word at 12+2(N-1) and its percent word at 32+2(N-1);
			// the percent word lies further in, so the length check is 34+2(N-1). Entries whose
			// bytes are missing keep their previous values instead of being reset.
			if (data.Length >= 34)
			{
				// Reassembles the split pair into the 4-byte voltage-then-percent buffer that
				// TPSTableEntry expects. The buffer is reused for every entry, which works because
				// each entry decodes it immediately and does not keep it.
				Array.Copy(data, 12, tpsBytes, 0, 2); Array.Copy(data, 32, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation1.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 36)
			{
				Array.Copy(data, 14, tpsBytes, 0, 2); Array.Copy(data, 34, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation2.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 38)
			{
				Array.Copy(data, 16, tpsBytes, 0, 2); Array.Copy(data, 36, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation3.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 40)
			{
				Array.Copy(data, 18, tpsBytes, 0, 2); Array.Copy(data, 38, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation4.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 42)
			{
				Array.Copy(data, 20, tpsBytes, 0, 2); Array.Copy(data, 40, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation5.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 44)
			{
				Array.Copy(data, 22, tpsBytes, 0, 2); Array.Copy(data, 42, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation6.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 46)
			{
				Array.Copy(data, 24, tpsBytes, 0, 2); Array.Copy(data, 44, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation7.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 48)
			{
				Array.Copy(data, 26, tpsBytes, 0, 2); Array.Copy(data, 46, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation8.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 50)
			{
				Array.Copy(data, 28, tpsBytes, 0, 2); Array.Copy(data, 48, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation9.DeserializeBinary(tpsBytes);
			}

			if (data.Length >= 52)
			{
				Array.Copy(data, 30, tpsBytes, 0, 2); Array.Copy(data, 50, tpsBytes, 2, 2); //not a mistake :|
				TPSTranslation10.DeserializeBinary(tpsBytes);
			}
		}

		/// <summary>
		/// Output is always DefaultSize bytes, whatever the Size property says.
		/// </summary>
		public override byte[] SerializeBinary()
		{
			byte[] bytes = new byte[DefaultSize];
			byte[] tpsTableBytes = new byte[4];

			// Written as stored; if Default was never called this is zero.
			BitConverter.GetBytes(Size).CopyTo(bytes, 0); //Offset 0, size 4
			// BitConverter has no byte overload, so the value widens to Int16 and two bytes are
			// written. The zero second byte is then overwritten by the next field, so these writes
			// must stay in ascending offset order.
			BitConverter.GetBytes(((byte)Mode)).CopyTo(bytes, 4); //Offset 4, size 1
			BitConverter.GetBytes(((byte)AnalogChannel)).CopyTo(bytes, 5); //Offset 5, size 1
			BitConverter.GetBytes(SampleInterval).CopyTo(bytes, 6); //Offset 6, size 2
			// Also widened to two bytes; the spilled zero at offset 9 is overwritten by
			// RateOfChangeInterval on the next line.
			BitConverter.GetBytes(AverageCount).CopyTo(bytes, 8); //Offset 8, size 1
			BitConverter.GetBytes(RateOfChangeInterval).CopyTo(bytes, 9); //Offset 9, size 2
			// The spilled zero at offset 12 is overwritten by the first voltage word below, so the
			// translations must be written after this.
			BitConverter.GetBytes(NumTranslations).CopyTo(bytes, 11); //Offset 11, size 1

			//Translations
			tpsTableBytes = TPSTranslation1.SerializeBinary();
			// Each entry returns voltage in bytes 0-1 and percent in bytes 2-3; they go to 12+2k
			// and 32+2k respectively for entry index k.
			Array.Copy(tpsTableBytes, 0, bytes, 12, 2); Array.Copy(tpsTableBytes, 2, bytes, 32, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation2.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 14, 2); Array.Copy(tpsTableBytes, 2, bytes, 34, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation3.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 16, 2); Array.Copy(tpsTableBytes, 2, bytes, 36, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation4.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 18, 2); Array.Copy(tpsTableBytes, 2, bytes, 38, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation5.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 20, 2); Array.Copy(tpsTableBytes, 2, bytes, 40, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation6.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 22, 2); Array.Copy(tpsTableBytes, 2, bytes, 42, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation7.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 24, 2); Array.Copy(tpsTableBytes, 2, bytes, 44, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation8.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 26, 2); Array.Copy(tpsTableBytes, 2, bytes, 46, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation9.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 28, 2); Array.Copy(tpsTableBytes, 2, bytes, 48, 2); //not a mistake :|

			tpsTableBytes = TPSTranslation10.SerializeBinary();
			Array.Copy(tpsTableBytes, 0, bytes, 30, 2); Array.Copy(tpsTableBytes, 2, bytes, 50, 2); //not a mistake :|

			return bytes;
		}
	}

	/// <summary>
	/// Four-byte pair: voltage as an unsigned count of millivolts, then throttle percent as an
	/// unsigned count of tenths.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class TPSTableEntry : BinaryConfiguration
	{
		[DisplayName("TPS")]
		[Description("A throttle position percent value translated from the corresponding voltage")]
		public float TPS { get; set; }

		[DisplayName("Voltage")]
		[Description("A voltage value to be translated into a percent")]
		public float Voltage { get; set; }

		public TPSTableEntry()
		{
		}

		//*********************************************************************************

		public override void DeserializeBinary(byte[] data) //Bytes is 4 length, each containing 2 values
		{
			// Raw 2500 decodes to 2.5 volts.
			Voltage = BitConverter.ToUInt16(data, 0) / 1000F; //Fixed divisor for all measurements concerning voltage 1000 * 5.0 = 5000
			// Raw 455 decodes to 45.5 percent.
			TPS = BitConverter.ToUInt16(data, 2) / 10F; //Fixed divisor for all measurements concerning tps 10 * 100 = 1000
		}

		public override byte[] SerializeBinary()
		{
			byte[] bytes = new byte[4];
			// The offset turns the truncating cast into round-to-nearest, so 2.4996 becomes 2.5001
			// * 1000 = 2500.1 and stores 2500.
			UInt16 tmpVolt = (UInt16)((Voltage + 0.0005F) * 1000F); //+0.0005F allows for correct rounding of the division values
			UInt16 tmpTps = (UInt16)((TPS + 0.05F) * 10F); //+0.05F allows for correct rounding of the division values

			BitConverter.GetBytes(tmpVolt).CopyTo(bytes, 0);
			BitConverter.GetBytes(tmpTps).CopyTo(bytes, 2);

			return bytes;
		}
	}

	[DisplayName("Trim Pot")]
	[ConfigurationDisplayPath("User\\Inputs")]
	public sealed class TrimPot : BinaryConfiguration
	{
		/// <summary>
		/// 41 bytes = 4 for Size + 1 for the channel count + 3 channels of 12 bytes each.
		/// </summary>
		public const uint DefaultSize = 41;

		[Category("Version")]
		[DisplayName("Size")]
		[Description("The size in bytes of the trim pot configuration.")]
		public UInt32 Size { get; set; }

		/// <summary>
		/// Not used to limit anything; all three channels are always read and written.
		/// </summary>
		[Category("Channels")]
		[DisplayName("Number of Channels")]
		[Description("The number of trim pot channels.")]
		public byte NumberOfChannels { get; set; }

		[Category("Channels")]
		[DisplayName("Trim Pot 1")]
		[Description("The configuration for the first trim pot channel.")]
		public TrimPotChannel Channel1 { get; private set; }

		[Category("Channels")]
		[DisplayName("Trim Pot 2")]
		[Description("The configuration for the second trim pot channel.")]
		public TrimPotChannel Channel2 { get; private set; }

		[Category("Channels")]
		[DisplayName("Trim Pot 3")]
		[Description("The configuration for the third trim pot channel.")]
		public TrimPotChannel Channel3 { get; private set; }

		/// <summary>
		/// Channels are filled in place by DeserializeBinary, so all three must exist first.
		/// </summary>
		public TrimPot()
		{
			Channel1 = new TrimPotChannel();
			Channel2 = new TrimPotChannel();
			Channel3 = new TrimPotChannel();
		}

		//**************************************************************************************

		public override void Default()
		{
			// Only Size is reset; the channels and count keep their values.
			Size = TrimPot.DefaultSize;
		}

		/// <summary>
		/// Size is not read back. Channel N is decoded only if its full 12 bytes at 5+12(N-1) are
		/// present, so channel 2 at offsets 17..28 needs a length of at least 29; otherwise the
		/// channel keeps its previous values.
		/// </summary>
		public override void DeserializeBinary(byte[] data)
		{
			NumberOfChannels = data.Length < 5 ? (byte)0 : data[4];

			//Channels
			byte[] channelBytes = new byte[12];

			if (data.Length >= 17)
			{
				Array.Copy(data, 5, channelBytes, 0, 12);
				Channel1.DeserializeBinary(channelBytes);
			}

			if (data.Length >= 29)
			{
				Array.Copy(data, 17, channelBytes, 0, 12);
				Channel2.DeserializeBinary(channelBytes);
			}

			if (data.Length >= 41)
			{
				Array.Copy(data, 29, channelBytes, 0, 12);
				Channel3.DeserializeBinary(channelBytes);
			}
		}

		public override byte[] SerializeBinary()
		{
			// Each channel yields exactly 12 bytes, so the copies below at 5, 17 and 29 end
			// precisely at offset 41.
			byte[] bytes = new byte[DefaultSize];

			BitConverter.GetBytes(Size).CopyTo(bytes, 0); //Offset 0, size 4
			// Assigned directly, so unlike the Tps header there is no widened second byte to
			// overwrite.
			bytes[4] = NumberOfChannels; //Offset 4, size 1

			//Channels
			Channel1.SerializeBinary().CopyTo(bytes, 5);
			Channel2.SerializeBinary().CopyTo(bytes, 17);
			Channel3.SerializeBinary().CopyTo(bytes, 29);

			return bytes;
		}
	}

	/// <summary>
	/// Twelve-byte channel layout: two unsigned millivolt bounds, two signed hundredth-percent
	/// bounds, a 2-byte sample rate, a 1-byte average count and a 1-byte channel enum.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class TrimPotChannel : BinaryConfiguration
	{
		public TrimPotChannel()
		{
		}

		[DisplayName("Voltage Low")]
		[Description("The lower bound of the voltage input to translate voltage into percent adjustment.")]
		public float VoltageLow { get; set; }

		[DisplayName("Voltage High")]
		[Description("The upper bound of the voltage input to translate voltage into percent adjustment.")]
		public float VoltageHigh { get; set; }

		[DisplayName("Adjustment Low")]
		[Description("The lower bound of the allowable percent adjustment.")]
		[TypeConverter(typeof(FloatPercentTypeConverter))]
		public float AdjustmentLow { get; set; }

		[DisplayName("Adjustment High")]
		[Description("The upper bound of the allowable percent adjustment.")]
		[TypeConverter(typeof(FloatPercentTypeConverter))]
		public float AdjustmentHigh { get; set; }

		[DisplayName("External Channel")]
		[Description("Specifies the external processor channel that is used for this analog channel.")]
		public AnalogExternalChannel InputChannel { get; set; }

		[DisplayName("Sample Rate")]
		[Description("The sample rate for the analog measurement in milliseconds.")]
		public ushort SampleRate { get; set; }

		[DisplayName("ADC Average Count")]
		[Description("The number of raw analog measurements averaged to produce final analog measurement. (1-20)")]
		public byte ADCAverageCount { get; set; }

		//************************************************************************

		public override void DeserializeBinary(byte[] data)
		{
			// Raw 1250 decodes to 1.25 volts; rounding to three decimals removes division noise.
			VoltageLow = (float)Math.Round((BitConverter.ToUInt16(data, 0) / 1000F), 3);
			VoltageHigh = (float)Math.Round((BitConverter.ToUInt16(data, 2) / 1000F), 3);
			// Signed hundredths, so raw -1500 decodes to -15.00 percent.
			AdjustmentLow = (float)Math.Round((BitConverter.ToInt16(data, 4) / 100F), 2);
			AdjustmentHigh = (float)Math.Round((BitConverter.ToInt16(data, 6) / 100F), 2);
			SampleRate = BitConverter.ToUInt16(data, 8); //Offset 8, size 2
			ADCAverageCount = data[10]; //Offset 10, size 1
			// The raw byte is cast directly, so unnamed values pass through unchanged.
			InputChannel = (AnalogExternalChannel)data[11]; //Grab a single enum byte
		}

		public override byte[] SerializeBinary()
		{
			byte[] bytes = new byte[12];

			// The float is widened to double and rounded to three decimals, which only absorbs
			// tiny float error before the cast truncates. A value of 1249.9998 becomes 1250, but
			// 1249.6 stays 1249.6 and stores 1249.
			BitConverter.GetBytes((UInt16)Math.Round(VoltageLow * 1000F, 3)).CopyTo(bytes, 0);
			BitConverter.GetBytes((UInt16)Math.Round(VoltageHigh * 1000F, 3)).CopyTo(bytes, 2);
			// Signed cast, so -15.0 * 100 stores -1500 and matches the ToInt16 read in
			// DeserializeBinary.
			BitConverter.GetBytes((Int16)Math.Round(AdjustmentLow * 100F, 2)).CopyTo(bytes, 4);
			BitConverter.GetBytes((Int16)Math.Round(AdjustmentHigh * 100F, 2)).CopyTo(bytes, 6);
			BitConverter.GetBytes(SampleRate).CopyTo(bytes, 8); //Offset 8, size 2
			bytes[10] = ADCAverageCount; //Offset 10, size 1
			bytes[11] = (byte)InputChannel; //Place a single enum byte

			return bytes;
		}
	}
}
