namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a decimal with "%" after it and reads the number back.
    /// </summary>
    public class DecimalPercentTypeConverter : FloatPercentTypeConverter
    {
        public DecimalPercentTypeConverter()
            : base(typeof(decimal), "%")
        {
        }
    }
}
