/*
 * Byte codes for optional features; None, 0x00, means no feature, and the rest run 1 to 6.
 */
namespace DORLATIX.Devices.PC5.Configs.KeyGenerator
{
    public enum Feature : byte
    {
        None = 0x00,
        StartupFuel = 0x01,
        AccelPump = 0x02,
        RevXtend = 0x03,
        AutoTune = 0x04,
        MapSwitch = 0x05,
        QuickShift = 0x06,
    }
}
