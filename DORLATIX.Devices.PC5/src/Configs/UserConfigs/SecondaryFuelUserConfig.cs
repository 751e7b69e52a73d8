/*
 * Maps map positions 1 and 2 to Basic or Advanced through the first 32-bit word of the "Network"
 * section's SFM mode. Reading asks NetworkSFMMode about each position and requires the section.
 * Writing rewrites only bits 1 and 2 of MapPosition0to31, leaving every other position and the
 * second word untouched. A file without "Network" is left unchanged on write.
 */
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for the secondary fuel module: basic or advanced mode for map positions 1
    /// and 2, kept as bits 1 and 2 of the "Network" section's SFM mode.
    /// </summary>
    [PC5UserConfigurationDisplayName("Secondary Fuel")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class SecondaryFuelUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Map Position 1")]
        [PC5UserConfigurationDescription("The secondary fuel mode used in map position 1")]
        public SFM_MODE MapPosition1 { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Map Position 2")]
        [PC5UserConfigurationDescription("The secondary fuel mode used in map position 2")]
        public SFM_MODE MapPosition2 { get; set; }

        public override void DataFileToUserConfig(DataFile dataFile)
        {
            // This is a hard cast: the "Network" section must be present.
            var mode = ((Network)dataFile.GetConfigurationByName("Network")).SFMMode;
            MapPosition1 = NetworkSFMMode.isPoisitionAdvanced(mode, 1) ? SFM_MODE.Advanced : SFM_MODE.Basic;
            MapPosition2 = NetworkSFMMode.isPoisitionAdvanced(mode, 2) ? SFM_MODE.Advanced : SFM_MODE.Basic;
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
            if (dataFile.GetConfigurationByName("Network") is Network network)
            {
                // 6 covers bits 1 and 2, so this clears both before they are set again. For
                // example, 0x0F becomes 0x09, and Advanced for position 1 alone then gives 0x0B.
                uint word = network.SFMMode.MapPosition0to31 & ~6u;
                if (MapPosition1 == SFM_MODE.Advanced)
                    word |= 1u << 1;
                if (MapPosition2 == SFM_MODE.Advanced)
                    word |= 1u << 2;
                // The word is written back as a whole, only after both bits are settled.
                network.SFMMode.MapPosition0to31 = word;
            }
        }

        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_CONFIGURE;
        }
    }
}
