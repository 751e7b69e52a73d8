namespace DORLATIX.Devices.PC5.Configs.KeyGenerator
{
	/// <summary>
	/// What a decoded feature key would unlock: its two parameters (for Rev Xtend the limiter and
	/// takeover RPM).
	/// </summary>
	public sealed class FeatureKey
	{
		public ushort Param1 { get; private set; }

		public ushort Param2 { get; private set; }
	}
}
