namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// The link through which a device is reached; a device with a driver installed is connected.
    /// </summary>
    public interface IDeviceDriver
    {
    }
}
