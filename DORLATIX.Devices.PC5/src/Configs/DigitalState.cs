/*
 * Logic level of a digital line as a byte: Low is 0, High is 1.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum DigitalState : byte
    {
        [Description("Low")]
        Low = 0,
        [Description("High")]
        High = 1
    }
}
