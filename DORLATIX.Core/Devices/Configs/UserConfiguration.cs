using System;
using System.ComponentModel;
using System.Reflection;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Base of the user settings pages. A page's name is its class's DisplayName attribute.
    /// </summary>
    public abstract class UserConfiguration : IUserConfiguration
    {
        /// <summary>True while values are loaded in bulk, so setters don't report each change.</summary>
        protected bool updatesSupressed;

        /// <summary>Hide the page while the unit's map is locked.</summary>
        public bool notVisibleWhenMapLocked;

        /// <summary>Raised when the user changes a value that others depend on.</summary>
        public event EventHandler ConfigurationChanged;

        [Browsable(false)]
        public string DisplayName => GetType().GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? GetType().Name;

        [Browsable(false)]
        public bool Visible { get; set; }

        public abstract void DataFileToUserConfig(DataFile dataFile);

        public abstract void UserConfigToDataFile(DataFile dataFile);

        public abstract USER_CFG_TYPE GetConfigType();

        protected void onConfigurationChanged()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
