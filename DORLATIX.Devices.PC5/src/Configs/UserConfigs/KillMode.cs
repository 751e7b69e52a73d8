/*
 * What a kill cuts, stored as a byte and labelled via PC5UserEnumDescription.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum KillMode : byte
    {
        [PC5UserEnumDescription("Kill Fuel Only")]
        FuelOnly = 0,
        [PC5UserEnumDescription("Kill Ignition Only")]
        IgnitionOnly = 1,
        [PC5UserEnumDescription("Kill Fuel and Ignition")]
        Both = 2,
        /// <summary>
        /// None, value 3, has no display description, unlike the three kill choices.
        /// </summary>
        None = 3
    }
}
