namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a UInt32 with "%" after it and reads the number back.
    /// </summary>
    public class UInt32PercentTypeConverter : FloatPercentTypeConverter
    {
        public UInt32PercentTypeConverter()
            : base(typeof(uint), "%")
        {
        }
    }
}
