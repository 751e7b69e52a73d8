namespace DORLATIX.Reflash.definition
{
    /// <summary>The size of a raw value in bytes.</summary>
    public enum FieldWidth
    {
        BYTE = 1,
        WORD = 2,
        DWORD = 4,
    }

    /// <summary>
    /// How a raw value is stored and scaled: an unsigned big-endian number of Width bytes, whose
    /// value is raw * Factor + Addend.
    /// </summary>
    public class Datatype
    {
        public FieldWidth Width { get; set; } = FieldWidth.BYTE;

        public double Factor { get; set; } = 1;

        public double Addend { get; set; }
    }
}
