using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Names, on a device class, the configuration provider that defines its data file sections.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationProviderAttribute : Attribute
    {
        public ConfigurationProviderAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
