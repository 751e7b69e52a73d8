using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// One section of a device's data file. Its name is the class's DisplayName attribute (else
    /// the class name); its values are its public properties.
    /// </summary>
    public class Configuration : IConfiguration
    {
        /// <summary>The section's name: the one an instance sets (_DisplayName), else its type's.</summary>
        public string DisplayName => _DisplayName ?? GetName(GetType());

        protected string _DisplayName;

        public string Name => GetName(GetType());

        /// <summary>The section name of a configuration type: its DisplayName attribute, else the class name.</summary>
        public static string GetName(Type type)
        {
            return type.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? type.Name;
        }

        /// <summary>The names of the section's values (its public properties), in declaration order.</summary>
        public string[] GetPropertyNames()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(Configuration) && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name).ToArray();
        }

        /// <summary>The value of the named property, boxed as its own type.</summary>
        public object GetValue(string name)
        {
            return GetProperty(name).GetValue(this);
        }

        /// <summary>Sets the named property, converting the value to the property's type (e.g. a float to a UInt16).</summary>
        public void SetValue(string name, object value)
        {
            PropertyInfo property = GetProperty(name);
            Type type = property.PropertyType;
            if (value != null && !type.IsInstanceOfType(value))
                value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            property.SetValue(this, value);
        }

        private PropertyInfo GetProperty(string name)
        {
            return GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException(string.Format("{0} has no value {1}.", DisplayName, name), nameof(name));
        }

        /// <summary>0 when the other section is of the same type and holds equal values, else non-zero.</summary>
        public virtual int CompareTo(IConfiguration other)
        {
            if (other == null || other.GetType() != GetType())
                return 1;
            foreach (string name in GetPropertyNames())
            {
                object mine = GetValue(name), theirs = other.GetValue(name);
                int result = mine is IConfiguration c ? c.CompareTo(theirs as IConfiguration) : (Equals(mine, theirs) ? 0 : 1);
                if (result != 0)
                    return result;
            }
            return 0;
        }

        /// <summary>A deep copy: nested sections (entries, flag groups) and arrays are copied too.</summary>
        internal Configuration CloneConfiguration()
        {
            var copy = (Configuration)MemberwiseClone();
            for (Type type = GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Configuration nested)
                        field.SetValue(copy, nested.CloneConfiguration());
                    else if (value is Array array)
                        field.SetValue(copy, array.Clone());
                    else if (value is IList list && value.GetType().IsGenericType)
                        field.SetValue(copy, Activator.CreateInstance(value.GetType(), list));
                }
            }
            return copy;
        }
    }
}
