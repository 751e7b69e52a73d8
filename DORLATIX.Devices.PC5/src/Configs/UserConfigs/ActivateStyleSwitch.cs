/*
 * Switch contact style as a byte; Closed (0) means normally closed and Open (1) normally open, the
 * same values as SwitchStyle.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum ActivateStyleSwitch : byte
    {
        [Description("Normally Closed")]
        Closed = 0,
        [Description("Normally Open")]
        Open = 1
    }
}
