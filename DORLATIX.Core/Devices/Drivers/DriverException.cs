using System;

namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// A driver could not do what it was asked, e.g. the device gave no or a bad answer.
    /// </summary>
    public class DriverException : Exception
    {
        public DriverException(string message)
            : base(message)
        {
        }

        public DriverException(string driverName, string operation, string message)
            : base(string.Format("{0}: {1}: {2}", driverName, operation, message))
        {
        }
    }
}
