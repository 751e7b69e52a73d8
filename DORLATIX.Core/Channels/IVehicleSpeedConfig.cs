namespace DORLATIX.Channels
{
    /// <summary>
    /// Marks a settings page that configures the vehicle speed input.
    /// </summary>
    public interface IVehicleSpeedConfig
    {
    }
}
