/*
 * Copies the gear position setup between the "Speed Gear" section of a DataFile and a flat set of
 * editable properties. These are an enabled flag, a mode, and for each of gears 1 to 6 a lower and
 * upper voltage bound and a lower and upper ratio bound. DataFileToUserConfig fills the properties
 * from the section and UserConfigToDataFile writes them back, so the page holds meaningful values
 * only after a load. SpeedUserConfig reads the same section and the same Enabled property, so the
 * two pages show one shared flag.
 */
using System.ComponentModel;
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Gear Position")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class GearUserConfig : UserConfiguration, IGearConfig
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether input is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }
        
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Mode")]
        [PC5UserConfigurationDescription("The mode to determine the source for gear position")]
        public GearMode Mode { get; set; }

        #region Gear1
        /// <summary>
        /// Voltage bounds per gear. They are copied as they stand in both directions, and nothing
        /// here checks that Lower is at most Upper or that the ranges of neighbouring gears stay
        /// apart.
        /// </summary>
        public float Gear1LowerVoltageBound { get; set; }
        public float Gear1UpperVoltageBound { get; set; }
        #endregion
        #region Gear2
        public float Gear2LowerVoltageBound { get; set; }
        public float Gear2UpperVoltageBound { get; set; }
        #endregion
        #region Gear3
        public float Gear3LowerVoltageBound { get; set; }
        public float Gear3UpperVoltageBound { get; set; }
        #endregion
        #region Gear4
        public float Gear4LowerVoltageBound { get; set; }
        public float Gear4UpperVoltageBound { get; set; }
        #endregion
        #region Gear5
        public float Gear5LowerVoltageBound { get; set; }
        public float Gear5UpperVoltageBound { get; set; }
        #endregion
        #region Gear6
        public float Gear6LowerVoltageBound { get; set; }
        public float Gear6UpperVoltageBound { get; set; }
        #endregion

        #region Gear1 Lower and upper bounds
        /// <summary>
        /// Ratio bounds per gear are kept apart from the voltage bounds and copied as-is in the
        /// same way. Both sets are written back whenever the section exists, whatever Mode is
        /// selected.
        /// </summary>
        public float Gear1LowerRatioBound { get; set; }
        public float Gear1UpperRatioBound { get; set; }
        #endregion
        #region Gear2 Lower and upper bounds
        public float Gear2LowerRatioBound { get; set; }
        public float Gear2UpperRatioBound { get; set; }
        #endregion
        #region Gear3 Lower and upper bounds
        public float Gear3LowerRatioBound { get; set; }
        public float Gear3UpperRatioBound { get; set; }
        #endregion
        #region Gear4 Lower and upper bounds
        public float Gear4LowerRatioBound { get; set; }
        public float Gear4UpperRatioBound { get; set; }
        #endregion
        #region Gear5 Lower and upper bounds
        public float Gear5LowerRatioBound { get; set; }
        public float Gear5UpperRatioBound { get; set; }
        #endregion
        #region Gear6 Lower and upper bounds
        public float Gear6LowerRatioBound { get; set; }
        public float Gear6UpperRatioBound { get; set; }
        #endregion
        
        /// <summary>
        /// Until DataFileToUserConfig runs, every property keeps its default value (false or zero).
        /// </summary>
        public GearUserConfig()
        {
        }

        /// <summary>
        /// Reads the "Speed Gear" section and copies each field straight across. Unlike the write
        /// path, this has no null check, so the section must exist or the first member access
        /// throws a NullReferenceException.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var gearconfig = (SpeedGear)dataFile.GetConfigurationByName("Speed Gear");

            Enabled = gearconfig.Enabled;
            Mode = (GearMode)gearconfig.Mode;

            Gear1LowerVoltageBound = gearconfig.VoltageTranslation1.Lower;
            Gear1UpperVoltageBound = gearconfig.VoltageTranslation1.Upper;
            Gear2LowerVoltageBound = gearconfig.VoltageTranslation2.Lower;
            Gear2UpperVoltageBound = gearconfig.VoltageTranslation2.Upper;
            Gear3LowerVoltageBound = gearconfig.VoltageTranslation3.Lower;
            Gear3UpperVoltageBound = gearconfig.VoltageTranslation3.Upper;
            Gear4LowerVoltageBound = gearconfig.VoltageTranslation4.Lower;
            Gear4UpperVoltageBound = gearconfig.VoltageTranslation4.Upper;
            Gear5LowerVoltageBound = gearconfig.VoltageTranslation5.Lower;
            Gear5UpperVoltageBound = gearconfig.VoltageTranslation5.Upper;
            Gear6LowerVoltageBound = gearconfig.VoltageTranslation6.Lower;
            Gear6UpperVoltageBound = gearconfig.VoltageTranslation6.Upper;

            Gear1LowerRatioBound = gearconfig.RatioTranslation1.Lower;
            Gear1UpperRatioBound = gearconfig.RatioTranslation1.Upper;
            Gear2LowerRatioBound = gearconfig.RatioTranslation2.Lower;
            Gear2UpperRatioBound = gearconfig.RatioTranslation2.Upper;
            Gear3LowerRatioBound = gearconfig.RatioTranslation3.Lower;
            Gear3UpperRatioBound = gearconfig.RatioTranslation3.Upper;
            Gear4LowerRatioBound = gearconfig.RatioTranslation4.Lower;
            Gear4UpperRatioBound = gearconfig.RatioTranslation4.Upper;
            Gear5LowerRatioBound = gearconfig.RatioTranslation5.Lower;
            Gear5UpperRatioBound = gearconfig.RatioTranslation5.Upper;
            Gear6LowerRatioBound = gearconfig.RatioTranslation6.Lower;
            Gear6UpperRatioBound = gearconfig.RatioTranslation6.Upper;
        }

        /// <summary>
        /// Writes the properties back into the same section. If the section is missing, nothing is
        /// written and no exception is raised.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            var gearconfig = (SpeedGear)dataFile.GetConfigurationByName("Speed Gear");
            if (gearconfig != null)
            {
                // Enabled is set by name through SetValue here, while SpeedUserConfig assigns the
                // section's Enabled property directly.
                gearconfig.SetValue("Enabled", Enabled);
                gearconfig.Mode = (DORLATIX.Devices.PC5.Configs.GearMode)Mode;
                gearconfig.RatioTranslation1.Lower = this.Gear1LowerRatioBound;
                gearconfig.RatioTranslation1.Upper = this.Gear1UpperRatioBound;
                gearconfig.RatioTranslation2.Lower = this.Gear2LowerRatioBound;
                gearconfig.RatioTranslation2.Upper = this.Gear2UpperRatioBound;
                gearconfig.RatioTranslation3.Lower = this.Gear3LowerRatioBound;
                gearconfig.RatioTranslation3.Upper = this.Gear3UpperRatioBound;
                gearconfig.RatioTranslation4.Lower = this.Gear4LowerRatioBound;
                gearconfig.RatioTranslation4.Upper = this.Gear4UpperRatioBound;
                gearconfig.RatioTranslation5.Lower = this.Gear5LowerRatioBound;
                gearconfig.RatioTranslation5.Upper = this.Gear5UpperRatioBound;
                gearconfig.RatioTranslation6.Lower = this.Gear6LowerRatioBound;
                gearconfig.RatioTranslation6.Upper = this.Gear6UpperRatioBound;

                gearconfig.VoltageTranslation1.Lower = this.Gear1LowerVoltageBound;
                gearconfig.VoltageTranslation1.Upper = this.Gear1UpperVoltageBound;
                gearconfig.VoltageTranslation2.Lower = this.Gear2LowerVoltageBound;
                gearconfig.VoltageTranslation2.Upper = this.Gear2UpperVoltageBound;
                gearconfig.VoltageTranslation3.Lower = this.Gear3LowerVoltageBound;
                gearconfig.VoltageTranslation3.Upper = this.Gear3UpperVoltageBound;
                gearconfig.VoltageTranslation4.Lower = this.Gear4LowerVoltageBound;
                gearconfig.VoltageTranslation4.Upper = this.Gear4UpperVoltageBound;
                gearconfig.VoltageTranslation5.Lower = this.Gear5LowerVoltageBound;
                gearconfig.VoltageTranslation5.Upper = this.Gear5UpperVoltageBound;
                gearconfig.VoltageTranslation6.Lower = this.Gear6LowerVoltageBound;
                gearconfig.VoltageTranslation6.Upper = this.Gear6UpperVoltageBound;
            }
        }

        /// <summary>
        /// Groups this page with the input configurations, the same type that SpeedUserConfig and
        /// ThrottlePositionUserConfig return.
        /// </summary>
        public override DORLATIX.Devices.Configs.USER_CFG_TYPE GetConfigType()
        {
            return DORLATIX.Devices.Configs.USER_CFG_TYPE.CONFIG_INPUTS;
        }
    }
}
