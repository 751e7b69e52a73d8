/*
 * Kinds of C3 DFC5 channel, with implicit values, so their order sets each number.
 */
namespace DORLATIX.Devices.PC5.C3
{
    public enum C3DeviceDFC5ChannelType
    {
        NONE,
        FUEL_DUTY,
        FUEL_PULSEWIDTH,
        FUEL_ADJUST
    }
}
