namespace DORLATIX.Devices
{
    /// <summary>
    /// The open device connections (DeviceService.Connections).
    /// </summary>
    public class DeviceConnections
    {
        internal DeviceConnections()
        {
        }

        /// <summary>Closes the connection to a device; it stays attached.</summary>
        public void Close(DeviceID id)
        {
            (DeviceService.GetDevice(id) as Device)?.UninstallDriver();
        }
    }
}
