using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// This class represents the completely configured PC5's map switch.
	/// </summary>
	[DisplayName("Map Switch")]
	[DORLATIX.Devices.Configs.Design.ConfigurationDisplayPathAttribute(@"User\Features")]
	public sealed class MapSwitch : DORLATIX.Devices.Configs.BinaryConfiguration
	{
		/// <summary>
		/// Four bytes of Size followed by 5 bytes of fields make 9 bytes, ending at MapPosition at
		/// offset 8.
		/// </summary>
		public const uint DefaultSize = 9;

		/// <summary>
		/// Gets or sets the size in bytes of the map switch configuration.
		/// </summary>
		[Category("Version"), DisplayName("Size"), Description("The size in bytes of the map switch configuration.")]
		public UInt32 Size { get; set; }

		/// <summary>
		/// Gets or sets the input digital channel used to trigger the map switch.
		/// </summary>
		[Category("Digital"), DisplayName("Input Channel"), Description("The digital channel used to trigger the map switch.")]
		public DigitalProcessorChannel InputChannel { get; set; }

		/// <summary>
		/// Gets or sets whether the logic state of the input must be high or low to trigger the switch.
		/// </summary>
		[Category("Digital"), DisplayName("Trigger State"), Description("The digital logic state that triggers the map switch.")]
		public DigitalState TriggerState { get; set; }

		/// <summary>
		/// Gets or sets the target map position used by the map switch.
		/// </summary>
		[Category("Map"), DisplayName("Map Position"), Description("The target map position used when triggered.")]
		public Byte MapPosition { get; set; }

		/// <summary>
		/// Gets or sets the filter time in milliseconds that must elapsed between switch events.
		/// </summary>
		[Category("Filter Time"), DisplayName("Filter Time"), Description("The time in milliseconds that must elapsed between map switch events.")]
		public UInt16 FilterTime { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MapSwitch"/> class.
		/// </summary>
		public MapSwitch()
		{ }

		/// <summary>
		/// Restores the current configuration back to the defaults.
		/// </summary>
		public override void Default()
		{
			// Only Size is reset. The input and map settings are left unchanged.
			this.Size = MapSwitch.DefaultSize;
		}

		/// <summary>
		/// Deserializes the specified <see cref="byte" /> array into current configuration Instance.
		/// </summary>
		/// <param name="data">The byte array of serialized binary data.</param>
		public override void DeserializeBinary(byte[] data)
		{
			// Bytes 0 to 3 (Size) are not read. Each field falls back to 0 when the buffer is too
			// short to hold it.
			this.InputChannel = (DigitalProcessorChannel)(data.Length >= 5 ? data[4] : 0);
			this.TriggerState = (DigitalState)(data.Length >= 6 ? data[5] : 0);
			// The filter time comes before the map position in the layout, even though the
			// properties are declared in the other order.
			this.FilterTime = data.Length >= 8 ? BitConverter.ToUInt16(data, 6) : (UInt16)0;
			this.MapPosition = data.Length >= 9 ? data[8] : (byte)0;
		}

		/// <summary>
		/// Serializes the current configuration into a <see cref="byte" /> array.
		/// </summary>
		/// <returns>
		/// A byte array where the length is determined by the implementation.
		/// </returns>
		public override byte[] SerializeBinary()
		{
			Byte[] data = new Byte[MapSwitch.DefaultSize];

			// The field offsets here must match the reads in DeserializeBinary exactly.
			BitConverter.GetBytes(this.Size).CopyTo(data, 0);
			data[4] = (Byte)this.InputChannel;
			data[5] = (Byte)this.TriggerState;
			BitConverter.GetBytes(this.FilterTime).CopyTo(data, 6);
			data[8] = this.MapPosition;

			return data;
		}
	}
}
