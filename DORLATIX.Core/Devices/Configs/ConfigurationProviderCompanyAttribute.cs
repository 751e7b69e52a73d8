using System;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// The company of a configuration provider.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigurationProviderCompanyAttribute : Attribute
    {
        public ConfigurationProviderCompanyAttribute(string company)
        {
            Company = company;
        }

        public string Company { get; }
    }
}
