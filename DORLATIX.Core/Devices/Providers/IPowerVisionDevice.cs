namespace DORLATIX.Devices.Providers
{
    /// <summary>
    /// A Power Vision handheld (tuner and logger for a vehicle's ECU).
    /// </summary>
    public interface IPowerVisionDevice : IDevice
    {
    }
}
