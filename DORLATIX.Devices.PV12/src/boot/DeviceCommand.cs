/*
 * Command byte codes for the bootloader protocol. USBMessage puts one in byte 1 of each HID
 * report, and the driver matches each reply to its request by the same code.
 */
using DORLATIX.Devices.DFU;
using DORLATIX.Design.Delegates;
using DORLATIX.Channels;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Channels;
using DORLATIX.Reflash;
using DORLATIX.Utils;

namespace DORLATIX.Devices.PV12.boot
{
    public enum DeviceCommand : byte
    {
        ExecuteBoot   = 0x02,
        ExecuteUser   = 0x03,
        ClearBuffer   = 0x05,
        WriteBuffer   = 0x06,
        FlashBuffer   = 0x07,
        EraseMemory   = 0x08,
        ResetHashPointer  = 0x09,
        WriteConfig = 0x0C
    }
}
