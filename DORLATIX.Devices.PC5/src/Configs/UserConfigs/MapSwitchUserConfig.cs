using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for the map switch. The on/off state lives in the feature flags and the
    /// triggering input lives in the "Map Switch" configuration.
    /// </summary>
    [PC5UserConfigurationDisplayName("Map Switch")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class MapSwitchUserConfig : UserConfiguration
    {
        /// <summary>
        /// The backing field lets the setter raise a change notification.
        /// </summary>
        private Boolean _enabled;

        /// <summary>
        /// Unlike the other properties on these pages, changing this one notifies listeners, so
        /// dependent views can react to the feature being switched on or off.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether map switch is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public Boolean Enabled
        {
            // Returns the backing field, which also holds the value loaded from the data file.
            get { return (_enabled); }
            set
            {
                _enabled = value;
                // While updates are suppressed, the value still changes but no notification is
                // sent, so a bulk load does not fire one event per property.
                if (!updatesSupressed)
                {
                    onConfigurationChanged();
                }
            }
        }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Switch")]
        [PC5UserConfigurationDescription("The switch used to trigger the map switch")]
        public InputSwitch InputChannel { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MapSwitchUserConfig()
        {
        }

        /// <summary>
        /// Translates the binary device data file into this user configuration.
        /// </summary>
        /// <param name="dataFile">Binary device data file to translate.</param>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            //Get the parameters
            FeatureFlags flags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            // Assigning through the property can raise the change event while InputChannel still
            // holds its previous value.
            Enabled = (Boolean)flags.GetValue("MapSwitch");

            //Get the input configuration
            Configuration mapSwitchCfg = dataFile.GetConfigurationByName("Map Switch");

            //Extract the input configuration parameters
            InputChannel = (InputSwitch)mapSwitchCfg.GetValue("InputChannel");
        }

        /// <summary>
        /// Translates this user configuration into the binary device data file.
        /// </summary>
        /// <param name="dataFile">Binary device data file to store the translation.</param>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            ((FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags"))
                .SetValue("MapSwitch", Enabled);

            //Get the input configuration
            Configuration mapSwitchCfg = dataFile.GetConfigurationByName("Map Switch");

            //Store the input configuration parameters
            if (mapSwitchCfg != null)
            {
                // The input is written only if the configuration exists. The feature flag above is
                // written without that check, so a missing "Feature Address Table" throws instead.
                mapSwitchCfg.SetValue("InputChannel", InputChannel);
            }
        }

        /// <summary>
        /// Reported as an input page, the same as the other pages here.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
