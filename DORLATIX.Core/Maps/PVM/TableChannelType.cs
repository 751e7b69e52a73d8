namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// How a stored table's values are kept: the integer kind (each scaled by 10^precision).
    /// ADVANCE is an unsigned byte offset by 100 (ignition degrees).
    /// </summary>
    public enum TableChannelType
    {
        UNSIGNED_INT_08,
        SIGNED_INT_08,
        ADVANCE,
        UNSIGNED_INT_16,
        SIGNED_INT_16,
        FLOAT,
        SIGNED_INT_32,
    }
}
