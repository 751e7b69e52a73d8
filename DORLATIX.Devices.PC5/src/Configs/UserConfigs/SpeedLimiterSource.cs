/*
 * Signal the speed limiter works from, as a byte: speed is 0 and RPM is 1.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum SpeedLimiterSource : byte
    {
        [Description("Speed")]
        Speed = 0x00,
        [Description("RPM")]
        RPM = 0x01
    }
}
