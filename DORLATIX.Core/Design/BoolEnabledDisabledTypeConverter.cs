namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a bool as "Enabled"/"Disabled".
    /// </summary>
    public class BoolEnabledDisabledTypeConverter : BoolYesNoTypeConverter
    {
        public BoolEnabledDisabledTypeConverter()
            : base("Enabled", "Disabled")
        {
        }
    }
}
