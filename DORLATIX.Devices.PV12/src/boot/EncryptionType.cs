namespace DORLATIX.Devices.PV12.boot
{
    /// <summary>
    /// The encryption of a firmware image, by the number its update file gives; the bootloader
    /// resets its hash pointer for it before the image is written.
    /// </summary>
    public enum EncryptionType : byte
    {
    }
}
