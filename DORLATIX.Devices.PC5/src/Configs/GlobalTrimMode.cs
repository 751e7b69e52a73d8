/*
 * Global trim control source, stored as a byte; Hardware and Software are the short labels for
 * values 1 and 2.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum GlobalTrimMode : byte
    {
        [Description("Disabled")]
        Disabled = 0,
        [Description("Hardware")]
        HardwareControl = 1,
        [Description("Software")]
        SoftwareControl = 2,
    }
}
