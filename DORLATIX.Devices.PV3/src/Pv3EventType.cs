/*
 * Byte-backed start and completion events for ECU reads and writes, numbered 0–3.
 */
namespace DORLATIX.Devices.PV3
{
	public enum Pv3EventType : byte
	{
		EcuReadStarted = 0,
		EcuReadCompleted,
		EcuWriteStarted,
		EcuWriteCompleted
	}

}
