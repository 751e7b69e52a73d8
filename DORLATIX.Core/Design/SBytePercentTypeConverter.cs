namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a signed byte with "%" after it and reads the number back.
    /// </summary>
    public class SBytePercentTypeConverter : FloatPercentTypeConverter
    {
        public SBytePercentTypeConverter()
            : base(typeof(sbyte), "%")
        {
        }
    }
}
