using System;
using System.ComponentModel;
using System.Reflection;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// One section of a device's data file. Its name is the class's DisplayName attribute (else
    /// the class name); its values are its public properties.
    /// </summary>
    public class Configuration
    {
        public string DisplayName => GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? GetType().Name;

        /// <summary>The value of the named property, boxed as its own type.</summary>
        public object GetValue(string name)
        {
            PropertyInfo property = GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException(string.Format("{0} has no value {1}.", DisplayName, name), nameof(name));
            return property.GetValue(this);
        }

        internal Configuration CloneConfiguration()
        {
            return (Configuration)MemberwiseClone();
        }
    }
}
