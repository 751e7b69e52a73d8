namespace DORLATIX.Devices
{
    /// <summary>
    /// A device known to the device service.
    /// </summary>
    public interface IDevice
    {
        DeviceID ID { get; }

        IDeviceInfo GetInfo();
    }
}
