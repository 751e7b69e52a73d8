/*
 * Byte gear modes without display text, numbered like Configs.GearMode.
 */
namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    public enum GearMode : byte
    {
        Disabled = 0,
        GearRatio = 1,
        Analog = 2,
    }
}
