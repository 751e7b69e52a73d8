/*
 * Numeric encodings for device channel values, 0 to 6, with INVALID as 7.
 */
namespace DORLATIX.Devices.PC5.Channels
{
    public enum DeviceChannelType
    {
        U8 = 0,
        S8 = 1,
        U16 = 2,
        S16 = 3,
        U32 = 4,
        S32 = 5,
        F32 = 6,
        INVALID = 7
    }
}
