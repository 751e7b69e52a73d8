/*
 * Moves auto tune settings between a data file and a settings page, drawing on three sections. The
 * "AutoTune" flag comes from the "Feature Address Table", the fuel trim limits from "Auto Tune"
 * and the stoich from "Wideband". Reading casts each section without checks, so all three must be
 * present. Writing updates each section on its own, so a file missing one still gets the others.
 */
using System;
using System.ComponentModel;
using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for auto tune: its feature flag, how far it may trim the fuel, and the
    /// stoich of the wideband sensors it tunes against.
    /// </summary>
    [PC5UserConfigurationDisplayName("Auto Tune")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class AutoTuneUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether auto tune is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// A signed byte shown as a percent, copied to and from the "Auto Tune" section unchanged.
        /// </summary>
        [PC5UserConfigurationCategory("Limits")]
        [PC5UserConfigurationDisplayName("Maximum Enrichment")]
        [PC5UserConfigurationDescription("The most fuel auto tune may add")]
        [TypeConverter(typeof(SBytePercentTypeConverter))]
        public sbyte MaximumFuelEnrichment { get; set; }

        [PC5UserConfigurationCategory("Limits")]
        [PC5UserConfigurationDisplayName("Maximum Enleanment")]
        [PC5UserConfigurationDescription("The most fuel auto tune may remove")]
        [TypeConverter(typeof(SBytePercentTypeConverter))]
        public sbyte MaximumFuelEnleanment { get; set; }

        /// <summary>
        /// This has the same type as Wideband.Stoich, since both directions assign it with no cast,
        /// so no conversion or rounding happens here.
        /// </summary>
        [PC5UserConfigurationCategory("Wideband")]
        [PC5UserConfigurationDisplayName("Stoich")]
        [PC5UserConfigurationDescription("The stoichiometric air fuel ratio of the fuel")]
        public decimal Stoich { get; set; }

        /// <summary>
        /// Reading the Wideband section here ties the page to it: a file without "Wideband" fails
        /// to load this page even when the auto tune section is there.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var flags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            Enabled = (bool)flags.GetValue("AutoTune");
            var autoTune = (AutoTune)dataFile.GetConfigurationByName("Auto Tune");
            MaximumFuelEnrichment = autoTune.MaximumFuelEnrichment;
            MaximumFuelEnleanment = autoTune.MaximumFuelEnleanment;
            Stoich = ((Wideband)dataFile.GetConfigurationByName("Wideband")).Stoich;
        }

        /// <summary>
        /// Writes only into the sections the file has.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            // Flag, limits and stoich are written separately. With no "Wideband" section the
            // limits are still saved and only Stoich is dropped.
            var flags = dataFile.GetConfigurationByName("Feature Address Table")?.GetValue("Flags") as FeatureFlags;
            flags?.SetValue("AutoTune", Enabled);
            if (dataFile.GetConfigurationByName("Auto Tune") is AutoTune autoTune)
            {
                autoTune.MaximumFuelEnrichment = MaximumFuelEnrichment;
                autoTune.MaximumFuelEnleanment = MaximumFuelEnleanment;
            }
            if (dataFile.GetConfigurationByName("Wideband") is Wideband wideband)
                wideband.Stoich = Stoich;
        }

        /// <summary>
        /// The same page type as the accel pump page.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_CONFIGURE;
        }
    }
}
