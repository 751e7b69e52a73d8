using System;

namespace DORLATIX.Extensibility.Plugins
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginNameAttribute : Attribute
    {
        /// <param name="abbreviatedName">A short name; the full name when none is given.</param>
        public PluginNameAttribute(string name, string abbreviatedName = null)
        {
            Name = name;
            AbbreviatedName = abbreviatedName ?? name;
        }

        public string Name { get; }
        public string AbbreviatedName { get; }
    }
}
