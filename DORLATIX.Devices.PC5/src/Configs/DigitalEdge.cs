/*
 * Signal edges a digital input reacts to, stored as a byte; Both, value 2, responds to each edge.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum DigitalEdge : byte
    {
        [Description("Falling")]
        Falling = 0,
        [Description("Rising")]
        Rising = 1,
        [Description("Falling and Rising")]
        Both = 2
    }
}
