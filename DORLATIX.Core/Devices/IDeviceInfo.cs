namespace DORLATIX.Devices
{
    /// <summary>
    /// What a device reports about itself.
    /// </summary>
    public interface IDeviceInfo
    {
    }
}
