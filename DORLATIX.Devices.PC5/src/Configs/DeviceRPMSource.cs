/*
 * Where the device takes its RPM signal, stored as a byte.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum DeviceRPMSource : byte
    {
        /// <summary>
        /// VR0 and VR1 share the label VR, so the two read the same in a list.
        /// </summary>
        [Description("VR")]
        VR0 = 0,
        [Description("VR")]
        VR1 = 1,
        /// <summary>
        /// Channel sources are offset by two: Channel N has value N + 2.
        /// </summary>
        [Description("Channel 0")]
        Channel0 = 2,
        [Description("Channel 1")]
        Channel1 = 3,
        [Description("Channel 2")]
        Channel2 = 4,
        [Description("Channel 3")]
        Channel3 = 5,
    }
}
