using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// What a device class is, in a sentence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DeviceDescriptionAttribute : Attribute
    {
        public DeviceDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
