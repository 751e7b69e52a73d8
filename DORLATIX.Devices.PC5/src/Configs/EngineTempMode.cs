/*
 * Engine temperature source, stored as a byte; labels come from PC5UserEnumDescription.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum EngineTempMode : byte
    {
        [PC5UserEnumDescription("Disabled")]
        Disabled = 0,
        /// <summary>
        /// J1850 is shown to users as Harley ECM Data, not by its member name.
        /// </summary>
        [PC5UserEnumDescription("Harley ECM Data")]
        J1850 = 1,
        [PC5UserEnumDescription("Analog Voltage")]
        Analog = 2,
    }
}
