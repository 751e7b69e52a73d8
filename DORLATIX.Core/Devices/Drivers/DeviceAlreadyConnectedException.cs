using System;

namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// The device is already in use by another connection.
    /// </summary>
    public class DeviceAlreadyConnectedException : Exception
    {
    }
}
