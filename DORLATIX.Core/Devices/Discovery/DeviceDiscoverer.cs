using System;
using System.Reflection;
using DORLATIX.Extensibility.Plugins;

namespace DORLATIX.Devices.Discovery
{
    /// <summary>
    /// A plug-in that looks at what discovery finds and tells providers about their units.
    /// </summary>
    public abstract class DeviceDiscoverer
    {
        /// <summary>The plug-in's description (its PluginDescription attribute).</summary>
        public virtual string GetDescription(Type pluginType)
        {
            return pluginType.GetCustomAttribute<PluginDescriptionAttribute>()?.Description ?? "";
        }
    }
}
