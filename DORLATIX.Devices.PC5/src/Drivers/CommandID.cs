namespace DORLATIX.Devices.PC5.Drivers
{
    /// <summary>
    /// Commands of the PC5 bootloader over USB (the BootUsbCommand codes).
    /// </summary>
    public enum CommandID : short
    {
        USB_RUN_MAIN_APPLICATION = BootUsbCommand.RunMain,
        USB_WRITE_MAIN_FLASH_ADDRESS = BootUsbCommand.WriteFlash,
        USB_ERASE_MAIN_FLASH = BootUsbCommand.EraseSector,
        USB_RESET_ENCRYPTION_TYPE = BootUsbCommand.ResetHash,
        USB_WRITE_ENCRYPTED_ADDRESS = BootUsbCommand.WriteFlashEncrypted,
    }
}
