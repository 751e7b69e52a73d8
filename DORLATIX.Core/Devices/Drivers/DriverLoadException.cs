using System;

namespace DORLATIX.Devices.Drivers
{
    /// <summary>
    /// A device was asked to work while it has no usable driver.
    /// </summary>
    public class DriverLoadException : Exception
    {
        public DriverLoadException(string message)
            : base(message)
        {
        }
    }
}
