/*
 * Converts the 93-byte variable reluctance input block to and from its properties, a nested flag
 * group and ten VRPattern objects. DeserializeBinary reads every named setting at a fixed offset
 * without length checks. It replaces the flag group with a new one, fills each pattern from its
 * own 5-byte copy and keeps whatever lies from offset 72 on in a private buffer. SerializeBinary
 * always writes 93 bytes and puts that buffer back at 72, so bytes the properties do not cover
 * survive a read followed by a write. Size is written but not read back.
 */
using System;
using System.ComponentModel;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The variable reluctance (crank/cam) input: 93 bytes. Size at 0-3, Flags at 4-7, six
	/// one-byte settings at 8-13, ten 5-byte patterns at 14-63, the output pulse settings at
	/// 64-69, the bias and threshold voltages (in 5/255 V steps) at 70 and 71. Bytes 72-92 are
	/// kept as read.
	/// </summary>
	[DisplayName("VR"), ConfigurationDisplayPath("System\\Inputs")]
	public sealed class VR : BinaryConfiguration
	{
		public const UInt32 DefaultSize = 93;

		/// <summary>
		/// Holds bytes 72-92 between a read and a write; it stays zero until a block longer than 72
		/// bytes is read.
		/// </summary>
		private byte[] reserved = new byte[21];

		[Category("Version"), DisplayName("Size")]
		[Description("The size in bytes of the VR configuration.")]
		public UInt32 Size { get; set; }

		/// <summary>
		/// The setter is private: DeserializeBinary swaps in a new group built from the raw word,
		/// and SerializeBinary writes its Value back at offset 4.
		/// </summary>
		[Category("Flags"), DisplayName("Flags")]
		[Description("The enable/disable flags of the VR configuration.")]
		[TypeConverter(typeof(ConfigurationFlagGroupU32TypeConverter))]
		[ReadOnly(true)]
		public ConfigurationFlagGroupU32 Flags { get; private set; }

		[Category("Input"), DisplayName("Input Trigger Edge")]
		public VRTriggerEdge InputTriggerEdge { get; set; }

		[Category("Input"), DisplayName("Decay Rate")]
		public byte DecayRate { get; set; }

		[Category("Input"), DisplayName("Maximum Sync Retry Count")]
		public byte MaximumSyncRetryCount { get; set; }

		[Category("Input"), DisplayName("RPM Multiplier")]
		public byte RPMMultiplier { get; set; }

		[Category("Input"), DisplayName("Input Timeout")]
		public byte InputTimeout { get; set; }

		[Category("Patterns"), DisplayName("Number of Sections")]
		public byte NumberOfSections { get; set; }

		/// <summary>
		/// Each pattern owns 5 bytes, from Pattern1 at 14-18 to Pattern10 at 59-63.
		/// </summary>
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern1 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern2 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern3 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern4 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern5 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern6 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern7 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern8 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern9 { get; private set; }
		[Category("Patterns"), ReadOnly(true)] public VRPattern Pattern10 { get; private set; }

		[Category("Output"), DisplayName("Output Pulse Width")]
		public UInt16 OutputPulseWidth { get; set; }

		[Category("Output"), DisplayName("Output Maximum Offset")]
		public UInt16 OutputMaximumOffset { get; set; }

		[Category("Output"), DisplayName("Output Maximum Accel")]
		public UInt16 OutputMaximumAccel { get; set; }

		/// <summary>
		/// Stored as one byte in 5/255 V steps, so only 0 to 5 V fits, and a value moves to the
		/// nearest step when saved.
		/// </summary>
		[Category("Voltage"), DisplayName("Bias Voltage")]
		public float BiasVoltage { get; set; }

		[Category("Voltage"), DisplayName("Threshold Voltage")]
		public float ThresholdVoltage { get; set; }

		/// <summary>
		/// Creating the group and all ten patterns up front lets Patterns and SerializeBinary use
		/// them before any block is read.
		/// </summary>
		public VR()
		{
			Flags = new ConfigurationFlagGroupU32();
			Pattern1 = new VRPattern(); Pattern2 = new VRPattern(); Pattern3 = new VRPattern(); Pattern4 = new VRPattern(); Pattern5 = new VRPattern();
			Pattern6 = new VRPattern(); Pattern7 = new VRPattern(); Pattern8 = new VRPattern(); Pattern9 = new VRPattern(); Pattern10 = new VRPattern();
		}

		/// <summary>
		/// Rebuilt on each call but holding the same objects, so a pattern filled through this
		/// array is the property's pattern.
		/// </summary>
		private VRPattern[] Patterns => new[] { Pattern1, Pattern2, Pattern3, Pattern4, Pattern5, Pattern6, Pattern7, Pattern8, Pattern9, Pattern10 };

		public override void Default()
		{
			Size = DefaultSize;
		}

		/// <summary>
		/// The block must hold at least the 72 bytes of named settings.
		/// </summary>
		public override void DeserializeBinary(byte[] data)
		{
			// The offsets are unchecked: a block shorter than 72 bytes throws partway through,
			// after the earlier fields have already changed.
			Flags = new ConfigurationFlagGroupU32(BitConverter.ToUInt32(data, 4));
			InputTriggerEdge = (VRTriggerEdge)data[8];
			DecayRate = data[9];
			MaximumSyncRetryCount = data[10];
			RPMMultiplier = data[11];
			InputTimeout = data[12];
			NumberOfSections = data[13];
			VRPattern[] patterns = Patterns;
			for (int i = 0; i < patterns.Length; i++)
			{
				byte[] pattern = new byte[5];
				Array.Copy(data, 14 + 5 * i, pattern, 0, 5);
				patterns[i].DeserializeBinary(pattern);
			}
			// The three output settings are 16-bit values at 64, 66 and 68, in the machine's byte
			// order.
			OutputPulseWidth = BitConverter.ToUInt16(data, 64);
			OutputMaximumOffset = BitConverter.ToUInt16(data, 66);
			OutputMaximumAccel = BitConverter.ToUInt16(data, 68);
			// One step is 5/255 V, so 51 reads as 1.0 V.
			BiasVoltage = (float)Math.Round(data[70] * (5 / 255f), 3);
			ThresholdVoltage = (float)Math.Round(data[71] * (5 / 255f), 3);
			// Copies at most 21 bytes, and fewer from a shorter block: an 80-byte block copies 8,
			// leaving the rest of the buffer with its earlier bytes, and a 72-byte block copies
			// none.
			Array.Copy(data, 72, reserved, 0, Math.Min(reserved.Length, data.Length - 72));
		}

		public override byte[] SerializeBinary()
		{
			byte[] data = new byte[DefaultSize];
			BitConverter.GetBytes(Size).CopyTo(data, 0);
			BitConverter.GetBytes(Flags.Value).CopyTo(data, 4);
			data[8] = (byte)InputTriggerEdge;
			data[9] = DecayRate;
			data[10] = MaximumSyncRetryCount;
			data[11] = RPMMultiplier;
			data[12] = InputTimeout;
			data[13] = NumberOfSections;
			VRPattern[] patterns = Patterns;
			for (int i = 0; i < patterns.Length; i++)
				patterns[i].SerializeBinary().CopyTo(data, 14 + 5 * i);
			BitConverter.GetBytes(OutputPulseWidth).CopyTo(data, 64);
			BitConverter.GetBytes(OutputMaximumOffset).CopyTo(data, 66);
			BitConverter.GetBytes(OutputMaximumAccel).CopyTo(data, 68);
			// Math.Round rounds halves to even: 2.5 V gives 127.5 and stores 128, which reads back
			// as 2.51 V.
			data[70] = (byte)Math.Round(BiasVoltage * (255 / 5f));
			data[71] = (byte)Math.Round(ThresholdVoltage * (255 / 5f));
			// Written after the named fields, so the kept bytes fill 72-92 exactly, the tail of
			// the 93-byte block.
			reserved.CopyTo(data, 72);
			return data;
		}
	}
}
