/*
 * Copies the vehicle speed input settings, an enabled flag and a pulse count per distance unit,
 * between the "Speed Gear" section of a DataFile and this page. GearUserConfig reads the same
 * section and the same Enabled property.
 */
using System.ComponentModel;
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Vehicle Speed")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class SpeedUserConfig : UserConfiguration, IVehicleSpeedConfig
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether speed input is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Pulses Per Distance")]
        [PC5UserConfigurationDescription("Number of input pulses per disatnce unit")]
        public uint PulsesPerDistance { get; set; }

        public SpeedUserConfig()
        {
        }

        /// <summary>
        /// Reads without a null check, so the section must exist; a missing one throws on the first
        /// member access.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var config = (SpeedGear)dataFile.GetConfigurationByName("Speed Gear");

            Enabled = config.Enabled;
            PulsesPerDistance = config.PulsesPerDistance;            
        }

        /// <summary>
        /// Assigns Enabled directly, whereas GearUserConfig writes it through SetValue. When the
        /// section is missing, nothing is written.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            var config = (SpeedGear)dataFile.GetConfigurationByName("Speed Gear");
            if (config != null)
            {
                config.Enabled = Enabled;
                config.PulsesPerDistance = PulsesPerDistance;
            }
        }

        public override DORLATIX.Devices.Configs.USER_CFG_TYPE GetConfigType()
        {
            return DORLATIX.Devices.Configs.USER_CFG_TYPE.CONFIG_INPUTS;
        }
    }
}
