using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// The name of a configuration provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationProviderNameAttribute : Attribute
    {
        public ConfigurationProviderNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
