namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a decimal with "°" after it and reads the number back.
    /// </summary>
    public class DecimalDegreeTypeConverter : FloatPercentTypeConverter
    {
        public DecimalDegreeTypeConverter()
            : base(typeof(decimal), "°")
        {
        }
    }
}
