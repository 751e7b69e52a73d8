/*
 * Byte command codes for the PV3 USB protocol. The values are explicit and have gaps: 0x13, 0x14,
 * 0x18 and 0x1A–0x20 are absent, and Nack sits at 0xBB.
 */
namespace DORLATIX.Devices.PV3
{

	public enum PV3USBCommand : byte
	{
		DeviceGetGuid = 0x01,

		GetSerialNumber = 0x02,
		
		JumpToBoot = 0x03,
		
		GetDeviceInfo = 0x04,
		GetChannelInfo = 0x05,
		GetChannels = 0x06,
		UpdateProgress = 0x07,
		UpdateComplete = 0x08,
		GetStockcode = 0x09,
		GetUnlockSeed = 0x0A,
		UnlockDevice = 0x0B,
		ChannelsUpdated = 0x0C,
        GetPairedVehicles = 0x0D,
        GetBackupFile = 0x0E,
        SetBackupFile = 0x0F,
        PairToConnectedVehicle = 0x10,
        GetFactoryResetSeed = 0x11,
        FactorResetDevice = 0x12,
        USB_COMMAND_TAKE_SCREENSHOT = 0x15,
        SetChannels = 0x16,
        LogMessage = 0x17,
		ReadEcu = 0x19,
		TransmitBlob = 0x21,
		Event = 0x22,

        Nack = 0xbb,

		/// <summary>
		/// This high block runs from 0xF9 to 0xFD, with 0xFC declared last.
		/// </summary>
		RequestFlash = 0xF9,
		FlashFile = 0xFA,
		GetVehicleInfo = 0xFB,

		SetPairInfo = 0xFD,

		UpdateProductionInfo = 0xFC
	}

}
