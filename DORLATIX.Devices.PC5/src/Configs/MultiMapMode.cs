/*
 * Who selects the active map, stored as a byte: off, a hardware input, or the user.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum MultiMapMode : byte
    {
        [Description("Disabled")]
        Disabled = 0,
        [Description("Hardware Control")]
        HardwareControl = 1,
        [Description("User Control")]
        UserControl = 2,
    }
}
