using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// The name a device class is shown by, and its short form.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DeviceDisplayNameAttribute : Attribute
    {
        public DeviceDisplayNameAttribute(string displayName, string displayAbbr)
        {
            DisplayName = displayName;
            DisplayAbbr = displayAbbr;
        }

        public string DisplayName { get; }

        public string DisplayAbbr { get; }
    }
}
