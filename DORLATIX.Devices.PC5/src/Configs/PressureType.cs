/*
 * Pressure reference stored as a byte, labelled Absolute for 0 and Relative for 1.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum PressureType : byte
    {
        [Description("Absolute")]
        Absolute = 0,
        [Description("Relative")]
        Relative = 1
    }
}
