namespace DORLATIX.Devices.Configs.Design
{
    /// <summary>
    /// Shows a ConfigurationFlagGroup32 as its packed value in hex, expandable to its flags.
    /// </summary>
    public class ConfigurationFlagGroup32TypeConverter : ConfigurationFlagGroupU32TypeConverter
    {
    }
}
