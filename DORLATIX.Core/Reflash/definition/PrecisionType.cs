namespace DORLATIX.Reflash.definition
{
    /// <summary>Whether a value is the stored number (Raw) or scaled by its datatype (Converted).</summary>
    public enum PrecisionType
    {
        Raw,
        Converted,
    }
}
