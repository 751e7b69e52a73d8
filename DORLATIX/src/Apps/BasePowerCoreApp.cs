/*
 * Gives IPowerCoreApp plugins neutral defaults and metadata driven by attributes. The overridable
 * members describe no main form, a single instance, no images, no launch argument, and no
 * technician or permission requirement; a subclass must implement ResetSettings. Name, abbreviated
 * name, company and description are read by reflection from attributes on the concrete type each
 * time they are asked for, with bracketed placeholders when an attribute is absent.
 */
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Security.V2;
using System;
using System.Drawing;

// ReSharper disable InconsistentNaming

namespace DORLATIX.Apps
{
    public abstract class BasePowerCoreApp : IPowerCoreApp
    {
        public abstract void ResetSettings();
        /// <summary>
        /// A null leaves ApplicationsHost unable to build a window, because
        /// Activator.CreateInstance throws on a null type.
        /// </summary>
        public virtual Type MainFormType { get { return null; } }
        public virtual ApplicationInstanceStyle InstanceStyle { get { return ApplicationInstanceStyle.Single; } }
        public virtual Image ApplicationImage { get { return null; } }
        public virtual Image SmallApplicationImage { get { return null; } }
        public virtual void ArgsReceived(String[] args) { }
        /// <summary>
        /// Empty by default, which LaunchApplicationByArgument never matches.
        /// </summary>
        public virtual string LaunchArgument { get { return ""; } }
        public virtual bool RequiresTechnician { get { return false; } }
        public virtual Permission RequiresGlobalPermission { get { return Permission.None; } }


        /// <summary>
        /// Looked up on every access. ApplicationsHost finds plugins by comparing this value, so if
        /// two plugins share an attribute name, the first one listed wins.
        /// </summary>
        public string Name { get { return GetName(GetType()); } }
        public string AbbreviatedName { get { return GetAbbreviatedName(GetType()); } }
        public string Company { get { return GetCompany(GetType()); } }
        public string Description { get { return GetDescription(GetType()); } }

        public PluginInfo GetInfo()
        {
            return GetInfo(this.GetType());
        }

        public PluginInfo GetInfo(Type pluginType)
        {
            // Instance is always this object, even when pluginType names another type.
            return new PluginInfo()
            {
                Name = GetName(pluginType),
                AbbreviatedName = GetAbbreviatedName(pluginType),
                Company = GetCompany(pluginType),
                Description = GetDescription(pluginType),
                Instance = this
            };
        }

        public static string GetName(Type pluginType)
        {
            // inherit is false, so the attribute must sit on the concrete type itself; one on a
            // base class is ignored and the placeholder is returned.
            object[] os = pluginType.GetCustomAttributes(typeof(PluginNameAttribute), false);
            return os.Length > 0 ? ((PluginNameAttribute)os[0]).Name : "[Name]";
        }
        public static string GetAbbreviatedName(Type pluginType)
        {
            object[] os = pluginType.GetCustomAttributes(typeof(PluginNameAttribute), false);
            return os.Length > 0 ? ((PluginNameAttribute)os[0]).AbbreviatedName : "[Abbr Name]";
        }
        public static string GetCompany(Type pluginType)
        {
            object[] os = pluginType.GetCustomAttributes(typeof(PluginCompanyAttribute), false);
            return os.Length > 0 ? ((PluginCompanyAttribute)os[0]).Company : "[Company]";
        }
        /// <summary>
        /// Virtual, unlike the other lookups, so a subclass can compute its description
        /// differently; the Description property goes through it.
        /// </summary>
        public virtual string GetDescription(Type pluginType)
        {
            object[] os = pluginType.GetCustomAttributes(typeof(PluginDescriptionAttribute), false);
            return os.Length > 0 ? ((PluginDescriptionAttribute)os[0]).Description : "[Description]";
        }
    }
}
