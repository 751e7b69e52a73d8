/*
 * Kinds of PC5 network channel, whose first four match C3DeviceDFC5ChannelType in name and value.
 */
namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    public enum PC5NetChannelType
    {
        NONE,
        FUEL_DUTY,
        FUEL_PULSEWIDTH,
        FUEL_ADJUST,
        IGNITION_ADJUST
    }
}
