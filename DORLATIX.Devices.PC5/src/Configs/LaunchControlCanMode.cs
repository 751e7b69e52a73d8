/*
 * Which launch control inputs come over CAN, stored as a byte.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum LaunchControlCanMode : byte
    {
        /// <summary>
        /// Value 0 takes no input from CAN; value 3 takes both the arm and activate inputs from
        /// CAN.
        /// </summary>
        [Description("Hardware Only")]
        UseHardwareOnly = 0,
        [Description("Arm Input")]
        UseCanForArm = 1,
        [Description("Activate Input")]
        UseCanForActivate = 2,
        [Description("Arm and Activate Inputs")]
        UseCanForBothInputs = 3,
    }
}
