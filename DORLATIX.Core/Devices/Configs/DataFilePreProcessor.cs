namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Named by a device's DeviceDataFilePreProcessor attribute: prepares a data file before it is
    /// written. The base leaves the file as it is.
    /// </summary>
    public class DataFilePreProcessor
    {
    }
}
