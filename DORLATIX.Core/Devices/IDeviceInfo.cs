using System.Drawing;

namespace DORLATIX.Devices
{
    /// <summary>
    /// What a device reports about itself.
    /// </summary>
    public interface IDeviceInfo
    {
        string DisplayName { get; }

        string DisplayAbbr { get; }

        string Description { get; }

        Image Image { get; }

        DeviceDriverInfo[] DriverInfo { get; }
    }
}
