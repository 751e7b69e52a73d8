/*
 * Converts the 64-byte analog input block to and from six AnalogChannelConfig objects, each handed
 * its own 10-byte slice. The constructor creates all six, so both directions work on existing
 * objects. The Channels array is rebuilt on each use but holds those same objects, so changes made
 * through it land in the properties. A short block updates only the leading channels it fully
 * covers, while serializing always writes all six; Size is written but not read back.
 */
using System;
using System.ComponentModel;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The analog inputs: 64 bytes, the size at 0-3, then six 10-byte channels from offset 4.
	/// </summary>
	[DisplayName("Analog"), ConfigurationDisplayPath("System\\Inputs")]
	public sealed class Analog : BinaryConfiguration
	{
		public const UInt32 DefaultSize = 64;

		[Category("Version"), DisplayName("Size")]
		[Description("The size in bytes of the analog configuration.")]
		public UInt32 Size { get; set; }

		[Category("Channels"), DisplayName("Channel 1"), ReadOnly(true)]
		public AnalogChannelConfig Channel1 { get; private set; }

		[Category("Channels"), DisplayName("Channel 2"), ReadOnly(true)]
		public AnalogChannelConfig Channel2 { get; private set; }

		[Category("Channels"), DisplayName("Channel 3"), ReadOnly(true)]
		public AnalogChannelConfig Channel3 { get; private set; }

		[Category("Channels"), DisplayName("Channel 4"), ReadOnly(true)]
		public AnalogChannelConfig Channel4 { get; private set; }

		[Category("Channels"), DisplayName("Channel 5"), ReadOnly(true)]
		public AnalogChannelConfig Channel5 { get; private set; }

		[Category("Channels"), DisplayName("Channel 6"), ReadOnly(true)]
		public AnalogChannelConfig Channel6 { get; private set; }

		public Analog()
		{
			Channel1 = new AnalogChannelConfig();
			Channel2 = new AnalogChannelConfig();
			Channel3 = new AnalogChannelConfig();
			Channel4 = new AnalogChannelConfig();
			Channel5 = new AnalogChannelConfig();
			Channel6 = new AnalogChannelConfig();
		}

		/// <summary>
		/// The order here fixes each channel's slot: index i sits at offset 4 + 10 * i.
		/// </summary>
		private AnalogChannelConfig[] Channels => new[] { Channel1, Channel2, Channel3, Channel4, Channel5, Channel6 };

		public override void Default()
		{
			Size = DefaultSize;
		}

		/// <summary>
		/// A channel is read only when all its 10 bytes are present; otherwise it keeps its values.
		/// </summary>
		public override void DeserializeBinary(byte[] data)
		{
			AnalogChannelConfig[] channels = Channels;
			// Channel i needs bytes up to 13 + 10 * i, hence the 14 + 10 * i bound. A 34-byte
			// block reads channels 1 to 3 and stops before channel 4, which would need 44 bytes.
			for (int i = 0; i < channels.Length && data.Length >= 14 + 10 * i; i++)
			{
				// Each channel gets its own 10-byte copy, so it sees only its own slot.
				byte[] channel = new byte[10];
				Array.Copy(data, 4 + 10 * i, channel, 0, 10);
				channels[i].DeserializeBinary(channel);
			}
		}

		public override byte[] SerializeBinary()
		{
			byte[] data = new byte[DefaultSize];
			BitConverter.GetBytes(Size).CopyTo(data, 0);
			AnalogChannelConfig[] channels = Channels;
			// Each channel is expected to serialize to 10 bytes; the six slots end at byte 63, the
			// last byte of the block.
			for (int i = 0; i < channels.Length; i++)
				channels[i].SerializeBinary().CopyTo(data, 4 + 10 * i);
			return data;
		}
	}
}
