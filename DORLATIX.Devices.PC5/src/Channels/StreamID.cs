/*
 * Two stream identifiers stored as ushort, matching the Stream0 and Stream1 codes in
 * MainUsbCommand.
 */
namespace DORLATIX.Devices.PC5.Channels
{
    public enum StreamID : ushort
    {
        Stream0 = 0x10,
        Stream1 = 0x11
    }
}
