namespace DORLATIX.Design
{
    /// <summary>
    /// Shows a bool as "On"/"Off".
    /// </summary>
    public class BoolOnOffTypeConverter : BoolYesNoTypeConverter
    {
        public BoolOnOffTypeConverter()
            : base("On", "Off")
        {
        }
    }
}
