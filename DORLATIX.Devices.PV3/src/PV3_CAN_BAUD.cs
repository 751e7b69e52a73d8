namespace DORLATIX.Devices.PV3
{
	/// <summary>
	/// Used in CAN setups, use this value to configure the baud that we wish to use
	/// when communicating with the ECU.
	/// </summary>
	public enum PV3_CAN_BAUD : uint
	{
		/// <summary>
		/// Each member's value is the bit rate in bits per second, so a member can be used directly
		/// as a number.
		/// </summary>
		CAN_BAUD_125k = 125000u,
		CAN_BAUD_250k = 250000u,
		CAN_BAUD_500k = 500000u,
		CAN_BAUD_1M = 1000000u
	}

}
