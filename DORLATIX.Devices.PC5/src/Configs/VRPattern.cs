/*
 * Converts one VR tooth pattern between its 5-byte form and three properties, field by field. The
 * two 16-bit values use BitConverter's machine byte order.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// One tooth pattern of the VR block: 5 bytes. NumberOfElements at 0, MaximumFilter at 1-2 and
	/// Divider at 3-4.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class VRPattern : BinaryConfiguration
	{
		[DisplayName("Number of Elements")]
		public byte NumberOfElements { get; set; }

		[DisplayName("Maximum Filter")]
		public UInt16 MaximumFilter { get; set; }

		[DisplayName("Divider")]
		public UInt16 Divider { get; set; }

		public override void DeserializeBinary(byte[] data)
		{
			NumberOfElements = data[0];
			// This reads bytes 1 and 2. Data shorter than 5 bytes makes the Divider read at offset
			// 3 throw, and an empty array already throws at data[0].
			MaximumFilter = BitConverter.ToUInt16(data, 1);
			Divider = BitConverter.ToUInt16(data, 3);
		}

		public override byte[] SerializeBinary()
		{
			byte[] data = new byte[5];
			data[0] = NumberOfElements;
			BitConverter.GetBytes(MaximumFilter).CopyTo(data, 1);
			BitConverter.GetBytes(Divider).CopyTo(data, 3);
			return data;
		}
	}
}
