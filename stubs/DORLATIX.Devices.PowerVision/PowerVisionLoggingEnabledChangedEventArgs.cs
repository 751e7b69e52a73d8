// Stands in for the PowerVision logging unit library (DORLATIX.Devices.PowerVision), which cannot be had here.
using System;

namespace DORLATIX.Devices.PowerVision
{
    public delegate void PowerVisionLoggingEnabledChangedHandler(object sender, PowerVisionLoggingEnabledChangedEventArgs e);

    public class PowerVisionLoggingEnabledChangedEventArgs : EventArgs
    {
        public PowerVisionLoggingEnabledChangedEventArgs(bool loggingEnabled)
        {
            LoggingEnabled = loggingEnabled;
        }

        public bool LoggingEnabled { get; }
    }
}
