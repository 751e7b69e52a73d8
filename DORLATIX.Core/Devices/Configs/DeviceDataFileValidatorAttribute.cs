using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Names, on a device class, the type that checks the device's data file before it is written.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DeviceDataFileValidatorAttribute : Attribute
    {
        public DeviceDataFileValidatorAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
