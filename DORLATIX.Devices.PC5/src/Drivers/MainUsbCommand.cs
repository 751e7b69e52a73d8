/*
 * USB command codes for the main firmware, stored as a short; codes range from single bytes up to
 * 0x5000 and above for the update, error-clearing, edit-mode and J1850 group.
 */
namespace DORLATIX.Devices.PC5.Drivers
{
    public enum MainUsbCommand : short
    {
        ReadFram = 0x03,
        WriteFram = 0x04,
        GetChannelStatus = 0x05,
        ReadFlash = 0x06,
        SetStreamCfg = 0x0B,
        StartStream = 0x0C,
        SuspendStream = 0x0D,
        GetStreamCfg = 0x0E,
        GetStreamIdList = 0x0F,
        /// <summary>
        /// Stream0 and Stream1 equal the StreamID values 0x10 and 0x11.
        /// </summary>
        Stream0 = 0x10,
        Stream1 = 0x11,
        RunBoot = 0x27,
        SetBoardId = 0x30,
        GetErrorStatus = 0xE8,
        GetBootInfo = 0xEA,
        GetFirmwareInfo = 0xEB,
        /// <summary>
        /// CAN pass-through codes sit in the 0x2000 to 0x21FF range.
        /// </summary>
        GetCanPassCfg = 0x2000,
        SetCanPassCfg = 0x2100,
        CanPass = 0x2102,
        CanPassWithTime = 0x2103,
        CanPassError = 0x21FF,
        UpdateDevice = 0x5000,
        ClearErrors = 0x5001,
        EnterEditMode = 0x5002,
        ExitEditMode = 0x5003,
        J1850PassReceive = 0x5020,
        J1850PassSend = 0x5021,
        // Names the drivers use for the codes above.
        WriteFramMemory = WriteFram,
        ReadFirmwareInfo = GetFirmwareInfo,
        RunBootApplication = RunBoot,
        GetActiveErrors = GetErrorStatus,
        StreamConfigSet = SetStreamCfg,
        StreamConfigGet = GetStreamCfg,
        StreamStart = StartStream,
        StreamStop = SuspendStream,
    }
}
