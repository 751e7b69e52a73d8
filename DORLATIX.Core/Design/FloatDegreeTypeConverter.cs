namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a float with "°" after it and reads the number back.
    /// </summary>
    public class FloatDegreeTypeConverter : FloatPercentTypeConverter
    {
        public FloatDegreeTypeConverter()
            : base(typeof(float), "°")
        {
        }
    }
}
