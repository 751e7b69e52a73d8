/*
 * Byte mode codes: Basic is 0x00, Advanced is 0x01.
 */
namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    public enum SFM_MODE : byte
    {
        Basic = 0x00,
        Advanced = 0x01
    }
}
