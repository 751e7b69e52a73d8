/*
 * Carries a provider class's description text, which ConfigurationProvider.GetDescription reads
 * back by reflection.
 */
using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// The description of a configuration provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationProviderDescriptionAttribute : Attribute
    {
        public ConfigurationProviderDescriptionAttribute(string description)
        {
            Description = description;
        }

        /// <summary>
        /// A provider class without this attribute gets an empty string from GetDescription
        /// instead.
        /// </summary>
        public string Description { get; }
    }
}
