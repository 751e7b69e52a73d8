namespace DORLATIX.Devices.Configs.Design
{
    /// <summary>
    /// Shows a ConfigurationFlagGroup8 as its packed value in hex, expandable to its flags.
    /// </summary>
    public class ConfigurationFlagGroup8TypeConverter : ConfigurationFlagGroupU32TypeConverter
    {
    }
}
