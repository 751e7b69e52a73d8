/*
 * Data types a received CAN value can be read as, stored in a byte and shown with their
 * Description text.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum CanRxType : byte
    {
        [Description("8-bit Unsigned")]
        U8 = 0,
        [Description("8-bit Signed")]
        S8 = 1,
        [Description("16-bit Unsigned")]
        U16 = 2,
        [Description("16-bit Signed")]
        S16 = 3,
        [Description("32-bit Unsigned")]
        U32 = 4,
        [Description("32-bit Signed")]
        S32 = 5,
        /// <summary>
        /// Values 0 to 6 match DeviceChannelType, which adds INVALID as 7.
        /// </summary>
        [Description("32-bit Float")]
        F32 = 6
    }
}
