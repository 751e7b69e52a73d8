namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// How a monitor's value is had: read live from the ECU over OBD, or made from other monitors.
    /// </summary>
    public enum MonitorType
    {
        _OBD_Live_Monitor_,
        _composite_monitor_,
        /// <summary>A value the unit itself reports on a channel of its own.</summary>
        ECU,
    }
}
