/*
 * CPU ADC channel choices 0 to 5, each value equal to its channel number and labelled via
 * PC5UserEnumDescription for display by the description converter.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum AnalogProcessorChannel
    {
        [PC5UserEnumDescription("CPU ADC Channel 0")]
        Channel0 = 0,
        [PC5UserEnumDescription("CPU ADC Channel 1")]
        Channel1 = 1,
        [PC5UserEnumDescription("CPU ADC Channel 2")]
        Channel2 = 2,
        [PC5UserEnumDescription("CPU ADC Channel 3")]
        Channel3 = 3,
        [PC5UserEnumDescription("CPU ADC Channel 4")]
        Channel4 = 4,
        /// <summary>
        /// Channel5 is the last CPU channel; AnalogExternalChannel numbering picks up at 6.
        /// </summary>
        [PC5UserEnumDescription("CPU ADC Channel 5")]
        Channel5 = 5,
    }
}
