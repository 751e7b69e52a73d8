using System;

namespace DORLATIX.Devices
{
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

    /// <summary>
    /// Names the device a device event is about.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(DeviceID id)
        {
            ID = id;
        }

        public DeviceID ID { get; }
    }
}
