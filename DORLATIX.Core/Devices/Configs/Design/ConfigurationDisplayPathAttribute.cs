using System;

namespace DORLATIX.Devices.Configs.Design
{
    /// <summary>
    /// Where a section is listed in the configuration editor's tree, e.g. @"System\Setup".
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigurationDisplayPathAttribute : Attribute
    {
        public ConfigurationDisplayPathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
