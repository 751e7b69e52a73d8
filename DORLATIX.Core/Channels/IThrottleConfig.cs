namespace DORLATIX.Channels
{
    /// <summary>
    /// A throttle position input's calibration: the sensor voltages at closed and wide open throttle.
    /// </summary>
    public interface IThrottleConfig
    {
        float OpenVoltage { get; set; }

        float ClosedVoltage { get; set; }
    }
}
