/*
 * Attribute holding a plug-in class's description, which DeviceProvider.GetDescription reads; with
 * Inherited = false, a subclass without its own attribute gets an empty description.
 */
using System;

namespace DORLATIX.Extensibility.Plugins
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginDescriptionAttribute : Attribute
    {
        public PluginDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
