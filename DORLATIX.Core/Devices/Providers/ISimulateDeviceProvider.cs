namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A provider whose devices may be simulated units, which it can drop on request.
    /// </summary>
    public interface ISimulateDeviceProvider
    {
        bool RemoteRemoveDevice(Device device);
    }
}
