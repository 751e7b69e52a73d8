/*
 * Moves launch control settings between a data file and a settings page. The "LaunchControl" flag
 * comes from the "Feature Address Table", and the RPM, arm mode and activate timer come from the
 * "Launch Control" section. Unlike the accel pump and auto tune pages, reading tolerates a file
 * without the feature table and then shows the feature as enabled. The "Launch Control" section
 * itself is still required for reading, while writing skips whatever is missing.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for launch control: its feature flag (when the file has the feature table),
    /// the launch RPM and how it is armed.
    /// </summary>
    [PC5UserConfigurationDisplayName("Launch Control")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class LaunchControlUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether launch control is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Launch RPM")]
        [PC5UserConfigurationDescription("The RPM held while launch control is active")]
        public UInt16 RPM { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Arm Mode")]
        [PC5UserConfigurationDescription("How launch control is armed")]
        public LaunchControlArmMode ArmMode { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Activate Timer")]
        [PC5UserConfigurationDescription("The time launch control stays active")]
        public float ActivateTimer { get; set; }

        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var flags = dataFile.GetConfigurationByName("Feature Address Table")?.GetValue("Flags") as FeatureFlags;
            // With no table or no flags value, flags is null and Enabled reads true; when flags
            // are present, the stored bit decides.
            Enabled = flags == null || (bool)flags.GetValue("LaunchControl");
            // This is a hard cast: the section must be present even though the feature table is
            // optional.
            var launchControl = (LaunchControl)dataFile.GetConfigurationByName("Launch Control");
            RPM = launchControl.RPM;
            ArmMode = launchControl.ArmMode;
            ActivateTimer = launchControl.ActivateTimer;
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
            // Without the feature table the Enabled choice is not stored anywhere, so the next
            // read shows true again whatever was chosen.
            var flags = dataFile.GetConfigurationByName("Feature Address Table")?.GetValue("Flags") as FeatureFlags;
            flags?.SetValue("LaunchControl", Enabled);
            if (dataFile.GetConfigurationByName("Launch Control") is LaunchControl launchControl)
            {
                launchControl.RPM = RPM;
                launchControl.ArmMode = ArmMode;
                launchControl.ActivateTimer = ActivateTimer;
            }
        }

        /// <summary>
        /// Returns FEATURE_ENABLES, where the accel pump and auto tune pages return
        /// USER_CFG_CONFIGURE.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.FEATURE_ENABLES;
        }
    }
}
