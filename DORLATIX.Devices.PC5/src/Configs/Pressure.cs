using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// This is the configuration for the user pressure inputs.
	/// </summary>
	[DisplayName("Pressure")]
	[DORLATIX.Devices.Configs.Design.ConfigurationDisplayPathAttribute(@"User\Inputs")]
	public sealed class Pressure : DORLATIX.Devices.Configs.BinaryConfiguration
	{
		/// <summary>
		/// Layout: 4 bytes of Size, two 46-byte sensor blocks at 4 and 50, then NumSensors at 96.
		/// That is 4 + 46 + 46 + 4 = 100 bytes.
		/// </summary>
		public const uint DefaultSize = 100;

		/// <summary>
		/// Gets or sets the size in bytes of the pressure configuration.
		/// </summary>
		[Category("Version"), DisplayName("Size"), Description("The size in bytes of the pressure configuration.")]
		public UInt32 Size { get; set; }

		/// <summary>
		/// Gets the first pressure sensor configuration.
		/// </summary>
		[Category("Sensors"), DisplayName("Pressure 1"), Description("The first pressure sensor configuration")]
		[ReadOnly(true)]
		public PressureConfig Pressure1 { get; private set; }

		/// <summary>
		/// Gets the second pressure sensor configuration.
		/// </summary>
		[Category("Sensors"), DisplayName("Pressure 2"), Description("The second pressure sensor configuration")]
		[ReadOnly(true)]
		public PressureConfig Pressure2 { get; private set; }

		/// <summary>
		/// Gets or sets the number of configured sensors.
		/// </summary>
		[Category("Sensors"), DisplayName("Number of Sensors"), Description("The number of configured sensors.")]
		public UInt32 NumSensors { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Pressure"/> class.
		/// </summary>
		public Pressure()
		{
			this.Pressure1 = new PressureConfig();
			this.Pressure2 = new PressureConfig();
		}

		/// <summary>
		/// Restores the current configuration back to the defaults.
		/// </summary>
		public override void Default()
		{
			this.Size = Pressure.DefaultSize;
		}

		/// <summary>
		/// Deserializes the specified <see cref="byte" /> array into current configuration Instance.
		/// </summary>
		/// <param name="data">The byte array of serialized binary data.</param>
		public override void DeserializeBinary(byte[] data)
		{
			// One 46-byte scratch buffer is reused for both sensors. This works because each block
			// is fully copied in before it is parsed.
			var buffer = new Byte[46];

			// A sensor is parsed only when its whole block is present. Otherwise that sensor keeps
			// its previous values instead of being reset.
			if (data.Length >= 50)
			{
				Array.Copy(data, 4, buffer, 0, 46);
				this.Pressure1.DeserializeBinary(buffer);
			}

			if (data.Length >= 96)
			{
				Array.Copy(data, 50, buffer, 0, 46);
				this.Pressure2.DeserializeBinary(buffer);
			}

			// The stored sensor count is not checked against the two sensor slots.
			this.NumSensors = (UInt32)(data.Length >= 100 ? BitConverter.ToUInt32(data, 96) : 0);
		}

		/// <summary>
		/// Serializes the current configuration into a <see cref="byte" /> array.
		/// </summary>
		/// <returns>
		/// A byte array where the length is determined by the implementation.
		/// </returns>
		public override byte[] SerializeBinary()
		{
			Byte[] data = new Byte[Pressure.DefaultSize];

			BitConverter.GetBytes(this.Size).CopyTo(data, 0);
			// Each sensor must serialize to no more than 46 bytes. A larger block would overwrite
			// the next block or run past the end of the 100-byte array.
			this.Pressure1.SerializeBinary().CopyTo(data, 4);
			this.Pressure2.SerializeBinary().CopyTo(data, 50);
			BitConverter.GetBytes(this.NumSensors).CopyTo(data, 96);

			return data;
		}
	}
}
