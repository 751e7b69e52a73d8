/*
 * Attribute naming the company behind a plug-in class; with Inherited = false, subclasses do not
 * take it from their base.
 */
using System;

namespace DORLATIX.Extensibility.Plugins
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class PluginCompanyAttribute : Attribute
    {
        public PluginCompanyAttribute(string company)
        {
            Company = company;
        }

        public string Company { get; }
    }
}
