/*
 * Marks a channel as primary or secondary, with PRIMARY implicitly zero.
 */
namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    public enum PC5NetChannelOrder
    {
        PRIMARY,
        SECONDARY
    }
}
