/*
 * Selects one of two switch inputs as a byte; values are zero-based, so Switch Input 1 is 0.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum InputSwitch : byte
    {
        [PC5UserEnumDescription("Switch Input 1")]
        SwitchInput1 = 0,
        [PC5UserEnumDescription("Switch Input 2")]
        SwitchInput2 = 1
    }
}
