/*
 * What a channel drives, stored as a byte; 0 turns the channel off, and 1 to 3 select fuel,
 * ignition or Etec fuel.
 */
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
    [TypeConverter(typeof(DORLATIX.Design.EnumDescriptionConverter))]
    public enum ChannelType : byte
    {
        [Description("Disabled")]
        Disabled = 0,
        [Description("Fuel")]
        Fuel = 1,
        [Description("Ignition")]
        Ignition = 2,
        [Description("Etec Fuel")]
        EtecFuel = 3,
    }
}
