/*
 * Accel pump modes, shown through their Description text; Simple is the only mode.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum AccelPumpMode
    { 
        [Description("Simple")]
        Simple = 0,
    }
}
