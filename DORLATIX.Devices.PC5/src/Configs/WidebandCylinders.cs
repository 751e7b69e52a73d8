using DORLATIX.Devices.Configs;
using DORLATIX.Maps;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The cylinders a wideband module measures, one bit each (bit 0 is cylinder 1).
	/// </summary>
	public sealed class WidebandCylinders : ConfigurationFlagGroup8
	{
		public WidebandCylinders()
		{
		}

		public WidebandCylinders(byte value) : base(value)
		{
		}

		public Cylinder Cylinders => (Cylinder)Value;
	}
}
