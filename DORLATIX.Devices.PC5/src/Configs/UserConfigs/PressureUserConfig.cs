/*
 * Converts the "Pressure1" entry of a data file's "Pressure" configuration into an editable enable
 * flag and a voltage-to-pressure translation table, and writes them back. DataFileToUserConfig
 * reads PressureEnable and NumTranslations, builds a new TranslationTable, and copies up to ten
 * TranslationN entries into its parallel inputs and outputs arrays. UserConfigToDataFile walks the
 * same entries the other way, using the table's current count. The table is only built on read, so
 * it has to be loaded or assigned before a write.
 */
using System;

using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Pressure")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class PressureUserConfig : UserConfiguration
    {
        #region Fields
        /// <summary>
        /// Backing byte for Enabled; the property casts between it and PressureEnable in both
        /// directions, so it holds the enum's underlying value.
        /// </summary>
        byte enabled;
        #endregion
        #region Properties
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the pressure table is enabled or not")]
        public PressureEnable Enabled
        {
            get
            {
                return (PressureEnable)this.enabled;
            }
            // The value is stored before the notification, so anything run by
            // onConfigurationChanged sees the new setting; the notification is skipped while
            // updatesSupressed is set, and this also applies when DataFileToUserConfig assigns
            // Enabled.
            set
            {
                this.enabled = (byte)value;
                if (!this.updatesSupressed)
                {
                    this.onConfigurationChanged();
                }
            }
        }
        #endregion Properties
        #region Public Properties
        [PC5UserConfigurationCategory("Translation Configuration")]
        [PC5UserConfigurationDisplayName("Translation Table")]
        [PC5UserConfigurationDescription("The translation voltage and pressure set")]
        public TranslationTable translationTable { get; set; }

        #endregion Public Properties
        public PressureUserConfig()
        {
           
        }

        /// <summary>
        /// Rebuilds translationTable on every call, sized by the file's NumTranslations, then
        /// copies entry TranslationN into index N-1 for each N up to that count, stopping at ten.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            PressureConfig config;
            PressureTableEntry translation;
          
            config = (PressureConfig) dataFile.GetConfigurationByName("Pressure").GetValue("Pressure1");
            this.Enabled = (PressureEnable) config.GetValue("PressureEnable");
            // A new table object replaces the old one, so code holding a reference to the previous
            // table does not see the reloaded values.
            translationTable = new TranslationTable("Voltage", "Pressure", Convert.ToInt32(config.GetValue("NumTranslations")));
            // The precisions are applied to the new table before any values are copied, and
            // because the table is rebuilt on each call they are reset on every reload.
            translationTable.inputPrecision = 3;
            translationTable.outputPrecision = 2;
            // Each block runs only when the count reaches its index. For example, NumTranslations
            // of 3 fills indices 0 to 2 from Translation1 to Translation3 and leaves indices 3 to
            // 9 as the new table holds them. A count of 0 copies nothing, and a count above 10
            // still copies only ten.
            if (translationTable.numTranslations >= 1)
            {
                translation = (PressureTableEntry) config.GetValue("Translation1");
                translationTable.inputs[0] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[0] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 2)
            {
                translation = (PressureTableEntry) config.GetValue("Translation2");
                translationTable.inputs[1] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[1] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 3)
            {
                translation = (PressureTableEntry) config.GetValue("Translation3");
                translationTable.inputs[2] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[2] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 4)
            {
                translation = (PressureTableEntry) config.GetValue("Translation4");
                translationTable.inputs[3] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[3] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 5)
            {
                translation = (PressureTableEntry) config.GetValue("Translation5");
                translationTable.inputs[4] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[4] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 6)
            {
                translation = (PressureTableEntry) config.GetValue("Translation6");
                translationTable.inputs[5] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[5] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 7)
            {
                translation = (PressureTableEntry) config.GetValue("Translation7");
                translationTable.inputs[6] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[6] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 8)
            {
                translation = (PressureTableEntry) config.GetValue("Translation8");
                translationTable.inputs[7] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[7] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 9)
            {
                translation = (PressureTableEntry) config.GetValue("Translation9");
                translationTable.inputs[8] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[8] = Convert.ToSingle(translation.GetValue("Pressure"));
            }
            if (translationTable.numTranslations >= 10)
            {
                translation = (PressureTableEntry) config.GetValue("Translation10");
                translationTable.inputs[9] = Convert.ToSingle(translation.GetValue("Voltage"));
                translationTable.outputs[9] = Convert.ToSingle(translation.GetValue("Pressure"));
            }

        }

        /// <summary>
        /// Does the reverse of DataFileToUserConfig: it writes PressureEnable, the count as a byte,
        /// then Voltage and Pressure of Translation1 to TranslationN for N up to the count, capped
        /// at ten. When the data file has no Pressure configuration, nothing is written.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            PressureConfig config;
            PressureTableEntry translation;
            Configuration configuration;

            configuration = dataFile.GetConfigurationByName("Pressure");

            if (configuration != null)
            {
                config = (PressureConfig)configuration.GetValue("Pressure1");
                config.SetValue("PressureEnable", this.Enabled);
                // Convert.ToByte throws OverflowException for a count below 0 or above 255. Counts
                // from 11 to 255 are stored, but only the first ten entries are written below.
                config.SetValue("NumTranslations", Convert.ToByte(this.translationTable.numTranslations));

                // Entries beyond the count keep whatever the data file already holds rather than
                // being cleared; for example, shrinking from 5 to 2 rewrites only Translation1 and
                // Translation2.
                if (translationTable.numTranslations >= 1)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation1");
                    translation.SetValue("Voltage", translationTable.inputs[0]);
                    translation.SetValue("Pressure", translationTable.outputs[0]);
                }
                if (translationTable.numTranslations >= 2)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation2");
                    translation.SetValue("Voltage", translationTable.inputs[1]);
                    translation.SetValue("Pressure", translationTable.outputs[1]);
                }
                if (translationTable.numTranslations >= 3)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation3");
                    translation.SetValue("Voltage", translationTable.inputs[2]);
                    translation.SetValue("Pressure", translationTable.outputs[2]);
                }
                if (translationTable.numTranslations >= 4)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation4");
                    translation.SetValue("Voltage", translationTable.inputs[3]);
                    translation.SetValue("Pressure", translationTable.outputs[3]);
                }
                if (translationTable.numTranslations >= 5)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation5");
                    translation.SetValue("Voltage", translationTable.inputs[4]);
                    translation.SetValue("Pressure", translationTable.outputs[4]);
                }
                if (translationTable.numTranslations >= 6)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation6");
                    translation.SetValue("Voltage", translationTable.inputs[5]);
                    translation.SetValue("Pressure", translationTable.outputs[5]);
                }
                if (translationTable.numTranslations >= 7)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation7");
                    translation.SetValue("Voltage", translationTable.inputs[6]);
                    translation.SetValue("Pressure", translationTable.outputs[6]);
                }
                if (translationTable.numTranslations >= 8)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation8");
                    translation.SetValue("Voltage", translationTable.inputs[7]);
                    translation.SetValue("Pressure", translationTable.outputs[7]);
                }
                if (translationTable.numTranslations >= 9)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation9");
                    translation.SetValue("Voltage", translationTable.inputs[8]);
                    translation.SetValue("Pressure", translationTable.outputs[8]);
                }
                if (translationTable.numTranslations >= 10)
                {
                    translation = (PressureTableEntry)config.GetValue("Translation10");
                    translation.SetValue("Voltage", translationTable.inputs[9]);
                    translation.SetValue("Pressure", translationTable.outputs[9]);
                }
            }
        }

        /// <summary>
        /// Reports this setting as an input configuration, matching its display path under
        /// ConfigureInputs.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
