/*
 * Byte-backed ECU operation stages, numbered 0 (UNKNOWN) through 6 (READING_INFO).
 */
namespace DORLATIX.Devices.PV3
{
	public enum ECU_OPERATION : byte
	{
		UNKNOWN,
        PREPARING,
        ERASING,
        WRITING,
        VERIFYING,
        READING,
        READING_INFO
	}

}
