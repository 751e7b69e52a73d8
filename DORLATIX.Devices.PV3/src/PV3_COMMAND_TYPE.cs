namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The type byte of a file header sent to or read from the device (the driver writes 1 for the tune it sends).
    /// </summary>
    public enum PV3_COMMAND_TYPE : byte
    {
    }
}
