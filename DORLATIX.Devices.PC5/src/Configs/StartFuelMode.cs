/*
 * What start fuel follows, as a byte: runtime (0) or engine temperature (1).
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum StartFuelMode : byte
    {
        [PC5UserEnumDescription("Runtime")]
        Runtime = 0,
        [PC5UserEnumDescription("Engine Temperature")]
        EngineTemperature = 1,
    }
}
