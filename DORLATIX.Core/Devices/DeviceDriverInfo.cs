namespace DORLATIX.Devices
{
    /// <summary>
    /// One driver of a device as its info shows it.
    /// </summary>
    public class DeviceDriverInfo
    {
        /// <summary>True for the driver in use.</summary>
        public bool Active { get; set; }

        /// <summary>The name of the link the driver uses (its display name, e.g. "PC5 USB Main").</summary>
        public string CommunicationName { get; set; }

        /// <summary>The driver's path (its connection).</summary>
        public string Path { get; set; }

        public Drivers.DeviceDriverMode DriverMode { get; set; }
    }
}
