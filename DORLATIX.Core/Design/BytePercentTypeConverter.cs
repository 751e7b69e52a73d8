namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a byte with "%" after it and reads the number back.
    /// </summary>
    public class BytePercentTypeConverter : FloatPercentTypeConverter
    {
        public BytePercentTypeConverter()
            : base(typeof(byte), "%")
        {
        }
    }
}
