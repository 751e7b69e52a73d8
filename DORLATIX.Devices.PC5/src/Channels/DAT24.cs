namespace DORLATIX.Devices.PC5.Channels
{
	/// <summary>
	/// A PC5 unit's throttle (damper) sensor input: DamperPosition is the TPS voltage channel
	/// (DeviceChannelID.TPSVolts).
	/// </summary>
	public enum DAT24 : uint
	{
		DamperPosition = (uint)DeviceChannelID.TPSVolts,
	}
}
