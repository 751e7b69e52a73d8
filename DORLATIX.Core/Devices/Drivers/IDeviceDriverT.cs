namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// A driver that reaches its device through a communication of type T.
    /// </summary>
    public interface IDeviceDriver<T> : IDeviceDriver
    {
        T Communication { get; }
    }
}
