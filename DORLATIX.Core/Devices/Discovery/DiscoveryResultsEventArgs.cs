using System;

namespace DORLATIX.Devices.Discovery
{
    /// <summary>
    /// What a discoverer found: its own kind of data (e.g. HidInfo[] for "HID").
    /// </summary>
    public class DiscoveryResultsEventArgs : EventArgs
    {
        public DiscoveryResultsEventArgs(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
