/*
 * Moves the two O2 output target voltages between a data file's "O2" section and a settings page,
 * channel by channel. Reading casts the section without a check and so needs it present. Writing
 * changes nothing when the file has no "O2" section.
 */
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Settings page for the O2 sensor outputs: the voltage each channel switches rich/lean about.
    /// </summary>
    [PC5UserConfigurationDisplayName("O2 Optimizer")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class O2UserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Channel 1 Target Voltage")]
        [PC5UserConfigurationDescription("The voltage for the first output to switch the rich/lean state about")]
        public float Channel1TargetVoltage { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Channel 2 Target Voltage")]
        [PC5UserConfigurationDescription("The voltage for the second output to switch the rich/lean state about")]
        public float Channel2TargetVoltage { get; set; }

        public override void DataFileToUserConfig(DataFile dataFile)
        {
            // A missing "O2" section makes this fail at the first member access.
            var o2 = (O2)dataFile.GetConfigurationByName("O2");
            Channel1TargetVoltage = o2.Channel1.TargetVoltage;
            Channel2TargetVoltage = o2.Channel2.TargetVoltage;
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
            // Both channels are set together; any other values in the O2 section stay as they are.
            if (dataFile.GetConfigurationByName("O2") is O2 o2)
            {
                o2.Channel1.TargetVoltage = Channel1TargetVoltage;
                o2.Channel2.TargetVoltage = Channel2TargetVoltage;
            }
        }

        /// <summary>
        /// Returns USER_CFG_TYPE_INPUT, while the network page in the same "ConfigureInputs" group
        /// returns CONFIG_INPUTS.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
