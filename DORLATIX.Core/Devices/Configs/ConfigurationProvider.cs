using System;
using System.Reflection;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Defines the data file sections of a family of devices, named by its
    /// ConfigurationProviderName attribute.
    /// </summary>
    public abstract class ConfigurationProvider
    {
        /// <summary>Whether the set of sections depends on the device's data.</summary>
        public virtual bool Dynamic
        {
            get { return false; }
        }

        /// <summary>The names of the sections this provider defines.</summary>
        public abstract string[] ConfigurationNames { get; }

        /// <summary>The provider type's ConfigurationProviderDescription, or an empty string.</summary>
        public virtual string GetDescription(Type pluginType)
        {
            return pluginType.GetCustomAttribute<ConfigurationProviderDescriptionAttribute>()?.Description ?? string.Empty;
        }
    }
}
