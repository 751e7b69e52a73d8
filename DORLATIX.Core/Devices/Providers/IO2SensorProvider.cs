namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A device that supplies wideband oxygen sensor (air/fuel ratio) channels.
    /// </summary>
    public interface IO2SensorProvider : IDevice
    {
    }
}
