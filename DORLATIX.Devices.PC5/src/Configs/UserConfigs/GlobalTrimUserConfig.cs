/*
 * Copies six fuel trim and RPM settings between the "Global Trim" configuration of a device data
 * file and typed properties. Three float trims cover the low, middle and high RPM ranges. Three
 * UInt16 values give the two RPM boundaries between those ranges and the width of the transition
 * across them. Reading converts each stored value with Convert, and writing stores each property
 * back under the same name only when the configuration is found.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("In-Field Fuel Adjustments")]
    [PC5UserConfigurationDisplayPath("ConfigureGlobal Trims")]
    public sealed class GlobalTrimUserConfig : UserConfiguration
    {
        /// <summary>
        /// FloatPercentTypeConverter changes only how the value is shown and parsed for editing;
        /// the float itself is copied unchanged to and from "AdjustmentLow".
        /// </summary>
        [PC5UserConfigurationCategory("In-Field Fuel Trims Configuration")]
        [PC5UserConfigurationDisplayName("Low Trim")]
        [PC5UserConfigurationDescription("The fuel trim applied while in the low RPM range")]
        [TypeConverter(typeof(FloatPercentTypeConverter))]
        public float AdjustmentLow { get; set; }

        [PC5UserConfigurationCategory("In-Field Fuel Trims Configuration")]
        [PC5UserConfigurationDisplayName("Mid Trim")]
        [PC5UserConfigurationDescription("The fuel trim applied while in the middle RPM range")]
        [TypeConverter(typeof(FloatPercentTypeConverter))]
        public float AdjustmentMid { get; set; }

        [PC5UserConfigurationCategory("In-Field Fuel Trims Configuration")]
        [PC5UserConfigurationDisplayName("High Trim")]
        [PC5UserConfigurationDescription("The fuel trim applied while in the upper RPM range")]
        [TypeConverter(typeof(FloatPercentTypeConverter))]
        public float AdjustmentHigh { get; set; }

        /// <summary>
        /// RPMLow and RPMHigh split the three trim ranges, but this class does not check their
        /// order, so any pair of values is stored as given.
        /// </summary>
        [PC5UserConfigurationCategory("Engine RPM Configuration")]
        [PC5UserConfigurationDisplayName("Low RPM")]
        [PC5UserConfigurationDescription("The RPM point that separates the lower to mid adjustment ranges")]
        public UInt16 RPMLow { get; set; }

        [PC5UserConfigurationCategory("Engine RPM Configuration")]
        [PC5UserConfigurationDisplayName("High RPM")]
        [PC5UserConfigurationDescription("The RPM point that separates the mid to high adjustment ranges")]
        public UInt16 RPMHigh { get; set; }

        [PC5UserConfigurationCategory("Engine RPM Configuration")]
        [PC5UserConfigurationDisplayName("Slope RPM")]
        [PC5UserConfigurationDescription("The RPM range to cover while transitioning across adjustments")]
        public UInt16 RPMWidth { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GlobalTrimUserConfig()
        {
        }

        /// <summary>
        /// Translates the binary device data file into this user configuration.
        /// </summary>
        /// <param name="dataFile">Binary device data file to translate.</param>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            //Get the parameter set.
            Configuration globalTrim = dataFile.GetConfigurationByName("Global Trim");

            //Extract the parameters
            AdjustmentLow = Convert.ToSingle(globalTrim.GetValue("AdjustmentLow"));
            AdjustmentMid = Convert.ToSingle(globalTrim.GetValue("AdjustmentMid"));
            AdjustmentHigh = Convert.ToSingle(globalTrim.GetValue("AdjustmentHigh"));
            // Convert.ToUInt16 throws OverflowException for stored values below 0 or above 65535,
            // so each RPM entry must fit that range.
            RPMLow = Convert.ToUInt16(globalTrim.GetValue("RPMLow"));
            RPMHigh = Convert.ToUInt16(globalTrim.GetValue("RPMHigh"));
            RPMWidth = Convert.ToUInt16(globalTrim.GetValue("RPMWidth"));
        }

        /// <summary>
        /// Translates this user configuration into the binary device data file.
        /// </summary>
        /// <param name="dataFile">Binary device data file to store the translation.</param>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            Configuration globalTrim = dataFile.GetConfigurationByName("Global Trim");
            if (globalTrim != null)
            {
                // The casts match the property types, so each value is stored boxed as Single or
                // UInt16, the same types the read path converts to.
                globalTrim.SetValue("AdjustmentLow", (Single)AdjustmentLow);
                globalTrim.SetValue("AdjustmentMid", (Single)AdjustmentMid);
                globalTrim.SetValue("AdjustmentHigh", (Single)AdjustmentHigh);
                globalTrim.SetValue("RPMLow", (UInt16)RPMLow);
                globalTrim.SetValue("RPMHigh", (UInt16)RPMHigh);
                globalTrim.SetValue("RPMWidth", (UInt16)RPMWidth);
            }
        }

        /// <summary>
        /// Reports the input configuration type.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
