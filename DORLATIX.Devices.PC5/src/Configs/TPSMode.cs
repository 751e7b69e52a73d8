/*
 * TPS source options, int-backed unlike most of these enums: 0 disabled, 1 on board.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum TPSMode
    {
        [Description("Disabled")]
        Disabled = 0,
        [Description("On Board")]
        OnBoard = 1,
    }
}
