/*
 * Channel operating modes stored as a byte; Piggyback, value 0, is the only one.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum ChannelMode : byte
    {
        [Description("Piggyback")]
        Piggyback = 0,
    }
}
