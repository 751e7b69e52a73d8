/*
 * Byte identifiers of devices on the network, shown by their Description names; codes are not
 * contiguous, skipping 0x04, 0x05 and 0x07.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum NetworkDeviceId : byte
    {
        [Description("None")]
        None = 0x00,
        [Description("PC5")]
        PC5 = 0x01,
        [Description("SFM")]
        SFM = 0x02,
        [Description("Ignition")]
        Ignition = 0x03,
        [Description("DFC")]
        DFC = 0x06,
        [Description("WB2")]
        WB2 = 0x08,
        [Description("Dual WB2")]
        DualWB2 = 0x09
    }
}
