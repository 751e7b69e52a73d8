/*
 * When the speed limiter is active, stored as a byte: always, gated by an external switch, or by
 * map position.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum SpeedLimiterEnableMode : byte
    {
        /// <summary>
        /// Values 0 to 2 match the first three LaunchControlArmMode options.
        /// </summary>
        [Description("Always Enabled")]
        AlwaysEnabled = 0,
        [Description("Use External Switch")]
        UseExternalSwitch = 1,
        [Description("Use Map Position")]
        UseMapPosition = 2,
    }
}
