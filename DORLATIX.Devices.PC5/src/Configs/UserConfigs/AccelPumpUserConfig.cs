/*
 * Moves the accelerator pump settings between a data file and one settings page. The on/off value
 * lives under "AccelPump" in the "Feature Address Table" flags, and the rest lives in the "Accel
 * Pump" section. DataFileToUserConfig casts without checks and so relies on both sections being
 * present, while UserConfigToDataFile skips any section the file lacks. Values are copied as they
 * stand.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for the accelerator pump: its feature flag and the "Accel Pump" section.
    /// </summary>
    [PC5UserConfigurationDisplayName("Accel Pump")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class AccelPumpUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether the accel pump is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// Only tenths survive a save: AccelPump stores 12.46 as 125, which reads back as 12.5.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Trigger")]
        [PC5UserConfigurationDescription("The throttle position rate of change that triggers the accel pump")]
        public float RateOfChangeTrigger { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Duration")]
        [PC5UserConfigurationDescription("The number of engine revolutions the fuel is added for")]
        public UInt16 Duration { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Add Fuel")]
        [PC5UserConfigurationDescription("The fuel adjustment applied while the accel pump is active")]
        [TypeConverter(typeof(SBytePercentTypeConverter))]
        public sbyte Adjustment { get; set; }

        /// <summary>
        /// These are hard casts: a missing section makes this fail at the first member access
        /// instead of leaving defaults.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var flags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            Enabled = (bool)flags.GetValue("AccelPump");
            var accelPump = (AccelPump)dataFile.GetConfigurationByName("Accel Pump");
            RateOfChangeTrigger = accelPump.RateOfChangeTrigger;
            Duration = accelPump.Duration;
            Adjustment = accelPump.Adjustment;
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
            // The null-conditional chain and the as-cast turn a missing table or flags value into
            // a no-op, so Enabled is dropped for such a file.
            var flags = dataFile.GetConfigurationByName("Feature Address Table")?.GetValue("Flags") as FeatureFlags;
            flags?.SetValue("AccelPump", Enabled);
            // The pattern match writes only when the section exists and is an AccelPump.
            if (dataFile.GetConfigurationByName("Accel Pump") is AccelPump accelPump)
            {
                accelPump.RateOfChangeTrigger = RateOfChangeTrigger;
                accelPump.Duration = Duration;
                accelPump.Adjustment = Adjustment;
            }
        }

        /// <summary>
        /// Returns USER_CFG_CONFIGURE, the same type as the auto tune and secondary fuel pages,
        /// whereas launch control returns FEATURE_ENABLES.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_CONFIGURE;
        }
    }
}
