namespace DORLATIX.Maps
{
    /// <summary>
    /// What a table axis is in, numbered as the PC5-family units number the axis input (the
    /// stored axis' channel byte).
    /// </summary>
    public enum AxisChannel : byte
    {
        None = 0,
        RPM = 28,
        MPH = 29,
        KPA = 119,
        MAT = 163,
        TPS = 197,
        ThrottlePosition = TPS,
        Lambda = 225,
    }
}
