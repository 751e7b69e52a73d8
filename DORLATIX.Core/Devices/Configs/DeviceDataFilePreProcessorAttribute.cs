using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Names, on a device class, the type that prepares the device's data file before it is written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DeviceDataFilePreProcessorAttribute : Attribute
    {
        public DeviceDataFilePreProcessorAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
