/*
 * Cylinder choices for a channel, byte-backed and zero-based: the value is one less than the
 * cylinder number shown, so Cylinder3 is 2.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum ChannelCylinder : byte
    {
        [Description("Cylinder 1")]
        Cylinder1 = 0,
        [Description("Cylinder 2")]
        Cylinder2 = 1,
        [Description("Cylinder 3")]
        Cylinder3 = 2,
        [Description("Cylinder 4")]
        Cylinder4 = 3,
    }
}
