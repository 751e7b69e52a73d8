/*
 * External ADC channel choices, labelled via PC5UserEnumDescription, where each value is the
 * channel number itself.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum AnalogExternalChannel
    {   
        /// <summary>
        /// Numbering starts at 6, following the CPU ADC channels 0 to 5 in AnalogProcessorChannel.
        /// </summary>
        [PC5UserEnumDescription("External ADC Channel 6")]
        Channel6 = 6,
        [PC5UserEnumDescription("External ADC Channel 7")]
        Channel7 = 7,
        [PC5UserEnumDescription("External ADC Channel 8")]
        Channel8 = 8,
    }
}
