namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A plug-in that finds units of its kinds and makes their devices.
    /// </summary>
    public interface IDeviceProvider
    {
    }

    /// <summary>A provider's list of devices, as the device service changes it.</summary>
    internal interface IDeviceList
    {
        void Forget(Device device);
    }
}
