using System.ComponentModel;
using System.Text;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// Configuration object for the manufacturing information.
	/// </summary>
	[DisplayName("Manufacturing")]
	[DORLATIX.Devices.Configs.Design.ConfigurationDisplayPathAttribute(@"System\Manufacturing")]
	public sealed class Manufacturing : DORLATIX.Devices.Configs.BinaryConfiguration
	{
		public const uint DefaultSize = 56;

		/// <summary>
		/// Gets or sets the globally unique id for the device.
		/// </summary>
		[Category("ID"), DisplayName("Guid"), Description("The globally unique id for the device.")]
		public System.Guid Guid { get; set; }

		/// <summary>
		/// Gets or sets the base part number for the device.
		/// </summary>
		[Category("ID"), DisplayName("Base Part Number"), Description("The base part number for the device.")]
		public string PartNumber { get; set; }

		/// <summary>
		/// Gets or sets the serial number for the device.
		/// </summary>
		[Category("ID"), DisplayName("Serial Number"), Description("The serial number for the device.")]
		public string SerialNumber { get; set; }

		/// <summary>
		/// Gets or sets the map type id for the device.
		/// </summary>
		[Category("ID"), DisplayName("Map Type"), Description("The map type id for the device.")]
		public int MapType { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Manufacturing"/> class.
		/// </summary>
		public Manufacturing()
		{
			// Guid is still serialized. It is only kept out of the editor.
			this.HiddenProperties.Add("Guid");
			this.ReadOnlyProperties.Add("MapType");
		}

		/// <summary>
		/// Deserializes the specified <see cref="byte" /> array into current configuration Instance.
		/// </summary>
		/// <param name="data">The byte array of serialized binary data.</param>
		public override void DeserializeBinary(byte[] data)
		{
			// Reading has no length checks, so the buffer must hold at least 56 bytes or an
			// exception is thrown. Trailing NULs are removed, and a field filled with 0xFF does
			// not read back as empty.
			this.PartNumber = Encoding.ASCII.GetString(data, 4, 16).TrimEnd('\0');
			this.MapType = System.BitConverter.ToInt32(data, 20);

			var guid = new byte[16];
			// The Guid takes 16 bytes at offset 24 and uses the byte order of Guid.ToByteArray,
			// which matches the write in SerializeBinary.
			System.Array.Copy(data, 24, guid, 0, 16);
			this.Guid = new System.Guid(guid);
			
			this.SerialNumber = Encoding.ASCII.GetString(data, 40, 16).TrimEnd('\0');
		}

		/// <summary>
		/// Serializes the current configuration into a <see cref="byte" /> array.
		/// </summary>
		/// <returns>
		/// A byte array where the length is determined by the implementation.
		/// </returns>
		public override byte[] SerializeBinary()
		{
			var data = new byte[Manufacturing.DefaultSize];

			// The first 4 bytes are always written as zero. This record has no Size property.
			System.BitConverter.GetBytes(0).CopyTo(data, 0);
			if (!string.IsNullOrWhiteSpace(this.PartNumber))
				Encoding.ASCII.GetBytes(this.GetStringBuffer(this.PartNumber, 16)).CopyTo(data, 4);
			else
			{
				//always have a valid array
				for (int i = 4; i < 20; i++) data[i] = 255;
			}
			// MapType is shown read-only in the editor but is still written out.
			System.BitConverter.GetBytes(this.MapType).CopyTo(data, 20);
			this.Guid.ToByteArray().CopyTo(data, 24);
			Encoding.ASCII.GetBytes(this.GetStringBuffer(this.SerialNumber, 16)).CopyTo(data, 40);

			return data;
		}
	}
}
