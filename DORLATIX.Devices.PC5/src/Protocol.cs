using DORLATIX.Devices.Comms.Can;

namespace DORLATIX.Devices.PC5
{
    /// <summary>
    /// Addressing of the PC5 family on CAN: the unit's CAN ID sits in bits 20 to 28 of an extended
    /// identifier, both in requests to it and in what it sends.
    /// </summary>
    public static class Protocol
    {
        private const int DeviceIDShift = 20;
        private const int DeviceIDMask = 0x1FF;

        public static void SetDeviceID(Frame frame, int deviceID)
        {
            frame.ID = (frame.ID & ~(DeviceIDMask << DeviceIDShift)) | ((deviceID & DeviceIDMask) << DeviceIDShift);
        }

        public static int GetDeviceID(Frame frame)
        {
            return (frame.ID >> DeviceIDShift) & DeviceIDMask;
        }
    }
}
