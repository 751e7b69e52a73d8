namespace DORLATIX.Devices.PC5.Configs.KeyGenerator
{
	/// <summary>
	/// The feature-key check for locked features (Rev Xtend). It decodes no key: every key is
	/// refused, so the locked feature stays locked.
	/// </summary>
	public static class KeyGenerator
	{
		/// <summary>
		/// Always null: the key is not valid for this serial number.
		/// </summary>
		public static FeatureKey Decode(string serialNumber, string key)
		{
			return null;
		}

		/// <summary>
		/// Always empty: no key bytes are produced, so nothing is written to the unit's key area.
		/// </summary>
		public static byte[] DecodeToBytes(string serialNumber, string key)
		{
			return new byte[0];
		}
	}
}
