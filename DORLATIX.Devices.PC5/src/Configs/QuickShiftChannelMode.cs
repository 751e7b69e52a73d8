/*
 * Per-channel quick shift on/off flag as a byte, displayed as No for 0 and Yes for 1.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum QuickShiftChannelMode : byte
    {
        [Description("No")]
        Disabled = 0,
        [Description("Yes")]
        Enabled = 1
    }
}
