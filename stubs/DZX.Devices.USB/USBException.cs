// Stands in for the DZX WinUSB library (DZX.Devices.USB), which cannot be had here.
using System;

namespace DZX.Devices.USB
{
    /// <summary>
    /// A transfer to or from a device failed (no such device, or the handle is closed).
    /// </summary>
    public class USBException : Exception
    {
        public USBException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The end of a firmware download that is to be expected: the unit leaves the transfer to install the image.
    /// </summary>
    public class ExpectedDFUException : USBException
    {
        public ExpectedDFUException(string message) : base(message)
        {
        }
    }
}
