/*
 * VR signal edge to trigger on, as a byte; unlike SpeedTriggerEdge it has no both-edges option.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum VRTriggerEdge : byte
    {
        [Description("Falling Edge")]
        FallingEdge = 0,
        [Description("Rising Edge")]
        RisingEdge = 1
    }
}
