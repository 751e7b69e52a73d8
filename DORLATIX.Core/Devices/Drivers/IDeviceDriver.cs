namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// The link through which a device is reached; a device with a driver installed is connected.
    /// </summary>
    public interface IDeviceDriver
    {
        /// <summary>The path of the link (e.g. a USB device path), or null for a link without one.</summary>
        string Path { get; }

        /// <summary>The driver's name (e.g. "PC5 USB Main").</summary>
        string DisplayName { get; }
    }
}
