namespace DORLATIX.Devices.PC5.Channels
{
	/// <summary>
	/// The live values a C3 network device reports that table axes follow, by its channel numbers
	/// (as PC5NetChannelID numbers them). No network reports the manifold air temperature, so
	/// PollMat names no channel.
	/// </summary>
	public enum PolledChannels : uint
	{
		PollMat = 0,
		PollEngineRPM = 1,
		PollTps = 2,
		PollSpeed = 5,
		PollO2 = 9,
	}
}
