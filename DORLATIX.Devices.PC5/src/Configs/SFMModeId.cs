namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The map positions NetworkSFMMode holds a flag for: FlagCount per 32-bit word, Count in all.
	/// </summary>
	public enum SFMModeId
	{
		FlagCount = 32,
		Count = 64,
	}

	/// <summary>
	/// The NetworkSFMMode word that holds map positions 0 to 31.
	/// </summary>
	public enum SFMMode0To31Index
	{
		Values = 0,
	}

	/// <summary>
	/// The NetworkSFMMode word that holds map positions 32 to 63.
	/// </summary>
	public enum SFMMode32To63Index
	{
		Values = 1,
	}
}
