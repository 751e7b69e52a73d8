namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// Where the dyno CPU takes engine RPM from (a byte on the unit). It lives in Core because log
    /// files record it.
    /// </summary>
    public enum DynoRPMSource : byte
    {
    }
}
