/*
 * Settings page for the rev x-tend feature, which turns a user-entered key into a takeover RPM and
 * a rev limit on save. Loading reads the "RevXtend" flag and the "Rev Limiter" RPM from one data
 * file. Saving goes through the two-file overload, which UserConfigDeassamble calls instead of the
 * one-file override.
 */
using System;

using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{

    [PC5UserConfigurationDisplayNameAttribute ("Rev X-tend")]
	[PC5UserConfigurationDisplayPathAttribute("ConfigureFeature Enables and Input Selections")]
	public sealed class RevXtendUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategoryAttribute("Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Enabled/Disabled")]
		[PC5UserConfigurationDescription("Specifies whether rev x-tend is on or off")]
		[System.ComponentModel.TypeConverter(typeof(DORLATIX.Design.BoolEnabledDisabledTypeConverter))]
		public bool Enabled { get; set; }

		/// <summary>
		/// Read-only in the grid and set only on load; saving writes the limiter RPM from the
		/// decoded key, not from this property.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Rev Extend Limit")]
		[PC5UserConfigurationDescription("Rev Limit applied for rev extend")]
		[System.ComponentModel.ReadOnly(true)]
        public UInt16 RevLimit { get; private set; }

        [PC5UserConfigurationCategoryAttribute("Configuration")]
        [PC5UserConfigurationDisplayNameAttribute("Rev Extend Key")]
        [PC5UserConfigurationDescription("Key to enable rev extend")]
        public string RevExtendKey { get; set; }


        public RevXtendUserConfig()
		{
		}

        /// <summary>
        /// Expects both "Feature Address Table" and "Rev Limiter" in the file, because the lookup
        /// results are cast and used directly.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
		{
            var featureFlags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            Enabled = (bool)(featureFlags.GetValue("RevXtend"));

            var revLimiter = dataFile.GetConfigurationByName("Rev Limiter");
            RevLimit = (UInt16)revLimiter.GetValue("RPM");
        }

        public void UserConfigToDataFile(DataFile dataFile, DataFile pc5DataFile)
        {
            var featureFlags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            // Both flags are written on every save, even when disabled, and both follow Enabled.
            featureFlags.SetValue("RevXtend", Enabled);
            featureFlags.SetValue("RevLimit", Enabled);

            if (Enabled == true)
            {
                DataFile dataFileData;
                // The serial number comes from pc5DataFile when one is given, else from the file
                // being written; the decoded values always go into dataFile.
                if(pc5DataFile != null)
                {
                    dataFileData = pc5DataFile;

                }
                else
                {
                    dataFileData = dataFile;
                }

                var serialNumber = (String)dataFileData.GetConfigurationByName("Manufacturing").GetValue("SerialNumber");

                // With a blank serial or key, the flags are already set above but both RPM values
                // stay as they were.
                if (!string.IsNullOrWhiteSpace(serialNumber) && !string.IsNullOrWhiteSpace(RevExtendKey))
                {
                    var featureKey = DORLATIX.Devices.PC5.Configs.KeyGenerator.KeyGenerator.Decode(serialNumber, RevExtendKey);

                    // A null result from Decode leaves both blocks untouched. Otherwise Param2
                    // becomes the takeover RPM, Param1 the limiter RPM, and the key is stored in
                    // the Rev Xtend block.
                    if (featureKey != null)
                    {
                        var revExtend = (RevXtend)dataFile.GetConfigurationByName("Rev Xtend");
                        var revLimiter = (RevLimiter)dataFile.GetConfigurationByName("Rev Limiter");

                        if (revExtend != null && revLimiter != null)
                        {
                            revExtend.TakeoverRPM = featureKey.Param2;
                            revExtend.FeatureKey = RevExtendKey;
                            revLimiter.RPM = featureKey.Param1;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing; saving this page goes through the two-argument overload.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
        }

        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_CONFIGURE;
        }
    }
}
