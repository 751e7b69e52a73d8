/*
 * Converts one wideband module's 4-byte slice to and from its ID, its cylinder bit mask and its
 * timeout. The timeout is stored as whole milliseconds.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// One wideband module of the Wideband block: 4 bytes. ExtendedID at 0, the Cylinders mask at
	/// 1 and Timeout in milliseconds at 2-3.
	/// </summary>
	[TypeConverter(typeof(BlankExpandableObjectConverter))]
	public sealed class WidebandChannel : BinaryConfiguration
	{
		[DisplayName("Extended ID")]
		[Description("The CAN extended id of the wideband module.")]
		public byte ExtendedID { get; set; }

		[DisplayName("Cylinders")]
		[Description("The cylinders the wideband module measures, one bit each.")]
		[TypeConverter(typeof(ConfigurationFlagGroup8TypeConverter))]
		[ReadOnly(true)]
		public WidebandCylinders Cylinders { get; private set; }

		[DisplayName("Timeout")]
		[Description("The time in seconds without a reading before the module is taken as lost.")]
		public decimal Timeout { get; set; }

		public WidebandChannel()
		{
			// Cylinders gets an object before any read, so SerializeBinary can take
			// Cylinders.Value on a freshly made channel.
			Cylinders = new WidebandCylinders();
		}

		public override void DeserializeBinary(byte[] data)
		{
			ExtendedID = data[0];
			// Each read replaces the Cylinders object rather than changing it, so a reference a
			// caller held keeps the old mask.
			Cylinders = new WidebandCylinders(data[1]);
			// 500 reads as 0.500 seconds.
			Timeout = BitConverter.ToUInt16(data, 2) / 1000.0m;
		}

		public override byte[] SerializeBinary()
		{
			byte[] data = new byte[4];
			data[0] = ExtendedID;
			data[1] = Cylinders.Value;
			// The timeout is rounded to the nearest millisecond: 0.5 s writes 500, and 0.0004 s
			// writes 0.
			BitConverter.GetBytes((UInt16)Math.Round(Timeout * 1000m)).CopyTo(data, 2);
			return data;
		}
	}
}
