/*
 * Short-backed USB command codes; ResetHash and WriteFlashEncrypted sit above 0xFF.
 */
namespace DORLATIX.Devices.PC5.Drivers
{
    public enum BootUsbCommand : short
    {
        RunMain = 0x21,
        WriteFlash = 0x22,
        EraseSector = 0x23,
        ResetHash = 0x100,
        WriteFlashEncrypted = 0x101
    }
}
