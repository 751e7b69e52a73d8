// Stands in for the PowerVision logging unit library (DORLATIX.Devices.PowerVision), which cannot be had here.
using System;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.PowerVision
{
    /// <summary>
    /// The link to a PowerVision unit; it keeps whether the unit is in data logging mode and reports
    /// each change.
    /// </summary>
    public class PVOGDriver : IDeviceDriver
    {
        public event PowerVisionLoggingEnabledChangedHandler LoggingChanged;

        /// <summary>Where the link is opened; the stand-in link has no path.</summary>
        public string Path => null;

        public string DisplayName => GetType().Name;

#pragma warning disable CS0067 // the stand-in unit has no exit-datalogger button to press
        public event EventHandler ExitDataloggerButtonPressed;
#pragma warning restore CS0067

        internal bool Logging { get; private set; }

        internal void SetLogging(bool enabled)
        {
            if (Logging == enabled)
                return;
            Logging = enabled;
            LoggingChanged?.Invoke(this, new PowerVisionLoggingEnabledChangedEventArgs(enabled));
        }
    }
}
