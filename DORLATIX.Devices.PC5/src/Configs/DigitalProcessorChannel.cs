/*
 * CPU DAC output channels 0 and 1, stored as a byte whose value equals the channel number.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum DigitalProcessorChannel : byte
    {
        [Description("CPU DAC Channel 0")]
        Channel0 = 0,
        [Description("CPU DAC Channel 1")]
        Channel1 = 1,
    }
}
