// Stands in for the PowerVision logging unit library (DORLATIX.Devices.PowerVision), which cannot be had here.
using System;

namespace DORLATIX.Devices.PowerVision.Channels
{
    /// <summary>
    /// The PowerVision channel source; here only its "data logging always enabled" setting.
    /// </summary>
    public static class PowerVisionChannelValueProvider
    {
        private static volatile bool dataLoggingAlwaysEnabled;

        public static event EventHandler PowerVisionLoggingAlwaysEnabledChanged;

        public static bool GetDataLoggingAlwaysEnabled()
        {
            return dataLoggingAlwaysEnabled;
        }

        public static void SetDataLoggingAlwaysEnabled(bool enabled)
        {
            if (dataLoggingAlwaysEnabled == enabled)
                return;
            dataLoggingAlwaysEnabled = enabled;
            PowerVisionLoggingAlwaysEnabledChanged?.Invoke(typeof(PowerVisionChannelValueProvider), EventArgs.Empty);
        }
    }
}
