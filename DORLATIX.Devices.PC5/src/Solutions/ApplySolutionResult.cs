/*
 * Outcome of applying a solution: OK is 0x00, and every other code lies in 0x10 to 0x16.
 */
namespace DORLATIX.Devices.PC5.Solutions
{
    public enum ApplySolutionResult
    {
        OK = 0x00,

        NumberOfDevicesMismatch = 0x10,
        MissingDevice = 0x11,
        MapTypeMismatch = 0x12,
        BoardIdMismatch = 0x13,
        FailedToEnterEditMode = 0x14,
        DeviceConnectedOverCan = 0x15,
        DeviceInBootMode = 0x16,
    }
}
