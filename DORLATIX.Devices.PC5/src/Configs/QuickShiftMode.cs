/*
 * Quick shift timing choice as a byte: a single time, or times that depend on the gear.
 */
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum QuickShiftMode : byte
    {
        [PC5UserEnumDescription("Single Time")]
        SingleTime = 0,
        [PC5UserEnumDescription("Gear Dependent")]
        GearDependent = 1
    }
}
