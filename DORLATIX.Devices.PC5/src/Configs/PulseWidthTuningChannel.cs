/*
 * Pulse width channel selected for tuning, stored as a byte, with values 0 to 3 equal to the
 * channel numbers and labelled via Description.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum PulseWidthTuningChannel : byte
    {
        [Description("Pulse Width Channel 0")]
        Channel0 = 0,
        [Description("Pulse Width Channel 1")]
        Channel1 = 1,
        [Description("Pulse Width Channel 2")]
        Channel2 = 2,
        [Description("Pulse Width Channel 3")]
        Channel3 = 3
    }
}
