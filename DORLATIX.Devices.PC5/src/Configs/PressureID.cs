/*
 * Which pressure a reading refers to, as a byte.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum PressureID : byte
    {
        [Description("Manifold")]
        Manifold = 0,
        [Description("Barometric")]
        Barometric = 1,
        /// <summary>
        /// Unknown, value 2, carries no Description attribute, unlike the other two.
        /// </summary>
        Unknown = 2
    }
}
