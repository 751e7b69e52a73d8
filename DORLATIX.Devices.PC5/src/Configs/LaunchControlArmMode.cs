/*
 * How launch control becomes armed, stored as a byte: always, or gated by an external switch, map
 * position, speed limit switch or timer.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum LaunchControlArmMode : byte
    {
        [Description("Always Armed")]
        AlwaysArmed = 0,
        [Description("Use External Switch")]
        UseExternalSwitch = 1,
        [Description("Use Map Position")]
        UseMapPosition = 2,
        [Description("Use Speed Limit Switch")]
        UseSpeedLimitSwitch = 3,
        [Description("Use Timer")]
        UseTimer = 4,
    }
}
