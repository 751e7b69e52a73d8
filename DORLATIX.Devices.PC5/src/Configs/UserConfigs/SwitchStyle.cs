/*
 * Normally closed or open switch style as a byte, labelled through PC5UserEnumDescription rather
 * than Description.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum SwitchStyle : byte
    {
        [PC5UserEnumDescription("Normally Closed")]
        Closed = 0,
        [PC5UserEnumDescription("Normally Open")]
        Open = 1
    }
}
