/*
 * Holds the wideband O2 block and converts it to and from its 15-byte form, handing each 4-byte
 * module slice to a WidebandChannel. Reading tolerates short input: fields past the end of a short
 * array read as zero, and a module whose slice is missing keeps its current values. Writing always
 * emits the full 15 bytes with Size first.
 */
using System;
using System.ComponentModel;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The wideband O2 modules: 15 bytes. Size at 0-3, NumberOfChannels at 4, Stoich in hundredths
	/// at 5-6, then two 4-byte modules at 7 and 11.
	/// </summary>
	[DisplayName("Wideband"), ConfigurationDisplayPath("User\\Inputs")]
	public sealed class Wideband : BinaryConfiguration
	{
		public const UInt32 DefaultSize = 15;

		[Category("Version"), DisplayName("Size")]
		[Description("The size in bytes of the wideband configuration.")]
		public UInt32 Size { get; set; }

		[Category("Modules"), DisplayName("Number of Channels")]
		[Description("The number of wideband modules in use. (0-2)")]
		public byte NumberOfChannels { get; set; }

		[Category("Modules"), DisplayName("Stoich")]
		[Description("The stoichiometric air fuel ratio of the fuel, e.g. 14.70.")]
		public decimal Stoich { get; set; }

		[Category("Modules"), DisplayName("Wideband 1"), ReadOnly(true)]
		public WidebandChannel Wideband1 { get; private set; }

		[Category("Modules"), DisplayName("Wideband 2"), ReadOnly(true)]
		public WidebandChannel Wideband2 { get; private set; }

		public Wideband()
		{
			Wideband1 = new WidebandChannel();
			Wideband2 = new WidebandChannel();
		}

		public override void Default()
		{
			Size = DefaultSize;
		}

		public override void DeserializeBinary(byte[] data)
		{
			// A block shorter than 5 bytes reads as zero channels, and Stoich likewise falls to 0
			// when fewer than 7 bytes are present.
			NumberOfChannels = data.Length >= 5 ? data[4] : (byte)0;
			Stoich = data.Length >= 7 ? BitConverter.ToUInt16(data, 5) / 100.0m : 0m;
			// One buffer serves both modules; it is refilled before the second module is read.
			byte[] module = new byte[4];
			if (data.Length >= 11)
			{
				Array.Copy(data, 7, module, 0, 4);
				Wideband1.DeserializeBinary(module);
			}
			if (data.Length >= 15)
			{
				Array.Copy(data, 11, module, 0, 4);
				Wideband2.DeserializeBinary(module);
			}
		}

		public override byte[] SerializeBinary()
		{
			byte[] data = new byte[DefaultSize];
			BitConverter.GetBytes(Size).CopyTo(data, 0);
			data[4] = NumberOfChannels;
			// Stoich is stored as rounded hundredths, so 14.70 becomes 1470. Math.Round's default
			// to-even rule turns 14.705 (1470.5) into 1470.
			BitConverter.GetBytes((UInt16)Math.Round(Stoich * 100m)).CopyTo(data, 5);
			Wideband1.SerializeBinary().CopyTo(data, 7);
			Wideband2.SerializeBinary().CopyTo(data, 11);
			return data;
		}
	}
}
