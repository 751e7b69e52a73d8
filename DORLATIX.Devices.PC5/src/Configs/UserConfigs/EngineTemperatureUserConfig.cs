/*
 * Maps the "Engine Temperature" configuration of a binary device data file to editable properties
 * and back. DataFileToUserConfig reads the source mode and the number of translations, builds a
 * new voltage-to-temperature TranslationTable of that size, and fills it from the entries named
 * Translation1 through Translation10. UserConfigToDataFile writes the mode, the count and the same
 * numbered entries back. Both methods share translationTable, and only the read path creates it,
 * so a load must come before a store. Row i of the table always pairs with the entry named
 * Translation(i+1), and at most ten rows are copied in either direction.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using System;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Holds the editable copy of the engine temperature input; GetConfigType reports it as an
    /// input configuration.
    /// </summary>
    [PC5UserConfigurationDisplayName("Engine Temperature")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class EngineTemperatureUserConfig : UserConfiguration
    {
        /// <summary>
        /// Copied straight from and to the "Mode" entry with no range check; the read path casts
        /// the stored object to EngineTempMode.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Source")]
        [PC5UserConfigurationDescription("The source for the engine temperature input")]
        public EngineTempMode Mode { get; set; }

        /// <summary>
        /// Starts as null because the constructor sets nothing; DataFileToUserConfig replaces it
        /// with a new table on every load, dropping any edits made to the previous table.
        /// </summary>
        [PC5UserConfigurationCategory("Translation Table")]
        [PC5UserConfigurationDisplayName("Translation Table")]
        [PC5UserConfigurationDescription("The translation voltage and temperature set")]
        public TranslationTable translationTable { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EngineTemperatureUserConfig()
        {
        }

        /// <summary>
        /// Translates the binary device data file into this user configuration.
        /// </summary>
        /// <param name="dataFile">Binary device data file to translate.</param>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            //Get the input configuration
            Configuration engTempCfg = dataFile.GetConfigurationByName("Engine Temperature");

            //Extract the input configuration parameters
            Mode = (EngineTempMode)engTempCfg.GetValue("Mode");

            //Create the translation table based on the number of translations to store
            translationTable = new TranslationTable("Voltage", "Temperature", Convert.ToByte(engTempCfg.GetValue("NumTranslations")));
            // These two assignments run on every load after the table is built, so the table
            // always ends with an input (voltage) precision of 3 and an output (temperature)
            // precision of 1, whatever the TranslationTable constructor chose.
            translationTable.inputPrecision = 3;
            translationTable.outputPrecision = 1;

            //Copy the existing translations into the translation table
            if (translationTable.numTranslations >= 1)
            {
                // Each guarded block copies one entry: block k runs when numTranslations >= k and
                // fills index k-1 from the entry named Translationk, with "Temp" going to outputs
                // and "Voltage" to inputs. Example: a stored count of 3 runs only the first three
                // blocks, filling indices 0 to 2 from Translation1 to Translation3, while a count
                // of 0 copies nothing. Convert.ToSingle turns each stored number into a float.
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation1");
                translationTable.outputs[0] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[0] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 2)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation2");
                translationTable.outputs[1] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[1] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 3)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation3");
                translationTable.outputs[2] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[2] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 4)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation4");
                translationTable.outputs[3] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[3] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 5)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation5");
                translationTable.outputs[4] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[4] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 6)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation6");
                translationTable.outputs[5] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[5] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 7)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation7");
                translationTable.outputs[6] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[6] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 8)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation8");
                translationTable.outputs[7] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[7] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            if (translationTable.numTranslations >= 9)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation9");
                translationTable.outputs[8] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[8] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
            // This is the last block, so a count above 10 still copies only Translation1 to
            // Translation10, and any further rows of the table are not filled here.
            if (translationTable.numTranslations >= 10)
            {
                EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation10");
                translationTable.outputs[9] = Convert.ToSingle(trans.GetValue("Temp"));
                translationTable.inputs[9] = Convert.ToSingle(trans.GetValue("Voltage"));
            }
        }

        /// <summary>
        /// Translates this user configuration into the binary device data file.
        /// </summary>
        /// <param name="dataFile">Binary device data file to store the translation.</param>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            //Get the input configuration
            Configuration engTempCfg = dataFile.GetConfigurationByName("Engine Temperature");

            //Store the input configuration parameters
            if (engTempCfg != null)
            {
                // Reached only when the lookup returned a configuration; when it is null, the call
                // writes nothing at all.
                engTempCfg.SetValue("Mode", Mode);
                // The count comes from the table's own numTranslations, so it decides how many
                // TranslationN entries the data file reports. Convert.ToByte throws
                // OverflowException if the count exceeds 255. This needs translationTable to be
                // non-null, which in this class holds only after DataFileToUserConfig has run on
                // the instance.
                engTempCfg.SetValue("NumTranslations", Convert.ToByte(translationTable.numTranslations));

                //Copy the translations into the binary file
                if (translationTable.numTranslations >= 1)
                {
                    // Mirrors the read path: block k writes outputs[k-1] to "Temp" and inputs[k-1]
                    // to "Voltage" of the entry Translationk. Entries past the count are not
                    // touched, so with a count of 4, Translation5 to Translation10 keep whatever
                    // the data file already held.
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation1");
                    trans.SetValue("Temp", translationTable.outputs[0]);
                    trans.SetValue("Voltage", translationTable.inputs[0]);
                }
                if (translationTable.numTranslations >= 2)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation2");
                    trans.SetValue("Temp", translationTable.outputs[1]);
                    trans.SetValue("Voltage", translationTable.inputs[1]);
                }
                if (translationTable.numTranslations >= 3)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation3");
                    trans.SetValue("Temp", translationTable.outputs[2]);
                    trans.SetValue("Voltage", translationTable.inputs[2]);
                }
                if (translationTable.numTranslations >= 4)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation4");
                    trans.SetValue("Temp", translationTable.outputs[3]);
                    trans.SetValue("Voltage", translationTable.inputs[3]);
                }
                if (translationTable.numTranslations >= 5)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation5");
                    trans.SetValue("Temp", translationTable.outputs[4]);
                    trans.SetValue("Voltage", translationTable.inputs[4]);
                }
                if (translationTable.numTranslations >= 6)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation6");
                    trans.SetValue("Temp", translationTable.outputs[5]);
                    trans.SetValue("Voltage", translationTable.inputs[5]);
                }
                if (translationTable.numTranslations >= 7)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation7");
                    trans.SetValue("Temp", translationTable.outputs[6]);
                    trans.SetValue("Voltage", translationTable.inputs[6]);
                }
                if (translationTable.numTranslations >= 8)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation8");
                    trans.SetValue("Temp", translationTable.outputs[7]);
                    trans.SetValue("Voltage", translationTable.inputs[7]);
                }
                if (translationTable.numTranslations >= 9)
                {
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation9");
                    trans.SetValue("Temp", translationTable.outputs[8]);
                    trans.SetValue("Voltage", translationTable.inputs[8]);
                }
                if (translationTable.numTranslations >= 10)
                {
                    // Entries beyond the tenth are never written, even when numTranslations is
                    // larger.
                    EngineTempTranslation trans = (EngineTempTranslation)engTempCfg.GetValue("Translation10");
                    trans.SetValue("Temp", translationTable.outputs[9]);
                    trans.SetValue("Voltage", translationTable.inputs[9]);
                }
            }
        }

        /// <summary>
        /// Reports this configuration as an input type, the same value the other classes here
        /// return.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
