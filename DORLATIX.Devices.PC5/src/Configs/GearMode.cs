/*
 * Gear detection modes as a byte; UserConfigs.GearMode has the same values but names value 2
 * Analog.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum GearMode : byte
    {
        [Description("Disabled")]
        Disabled = 0,
        [Description("Gear Ratio")]
        GearRatio = 1,
        [Description("Analog Input")]
        AnalogInput = 2,
    }
}
