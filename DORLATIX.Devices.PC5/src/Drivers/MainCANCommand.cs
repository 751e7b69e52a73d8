/*
 * Int-backed CAN command codes; several share names with MainUsbCommand but not numbers, such as
 * GetFirmwareInfo at 0x30 here against 0xEB there.
 */
namespace DORLATIX.Devices.PC5.Drivers
{
	public enum MainCANCommand
	{
		GetChannels = 0x21,
		GetFirmwareInfo = 0x30,
		EnterEditMode = 0x31,
		ExitEditMode = 0x32,
		ClearErrors = 0x33,
		UpdateDevice = 0x34,
		ReadFram = 0x102,
		ReadFlash = 0x103,
		SetAddress = 0x104,
		GetAddress = 0x105,
		WriteFram = 0x106,
		/// <summary>
		/// Boot info and error status each come in numbered parts with consecutive codes, and 0x114
		/// is skipped between them.
		/// </summary>
		GetSysBootInfo0 = 0x110,
		GetSysBootInfo1 = 0x111,
		GetSysBootInfo2 = 0x112,
		GetSysBootInfo3 = 0x113,
		GetErrorStatus1 = 0x115,
		GetErrorStatus2 = 0x116,
		GetErrorStatus3 = 0x117,
		GetErrorStatus4 = 0x118,
		GetErrorStatus5 = 0x119,
		GetErrorStatus6 = 0x11A,
	}
}
