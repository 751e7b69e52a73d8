/*
 * Builds the list of settings pages from loaded data files and writes them back.
 * AssembleFromDataFile checks the PC5 file for named configuration blocks. For each one present,
 * it creates a page, loads it, marks it visible and appends it, so list order follows the order of
 * the checks. DeassembleToDatafile walks such a list and has each page write into one data file.
 * Rev x-tend pages are the exception on save: they also get the PC5 file for its serial number.
 */
using System.Collections.Generic;

using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    public static class UserConfigAssembler
    {
        /// <summary>
        /// pc5DataFile is dereferenced by the first check, so it cannot be null here. sfmDataFile
        /// is passed only to the quick shifter page. ignDataFile goes to quick shifter and is the
        /// fallback source for launch control and speed limiter.
        /// </summary>
        public static List<IUserConfiguration> AssembleFromDataFile(DataFile pc5DataFile, DataFile sfmDataFile, DataFile ignDataFile)
        {
            List<IUserConfiguration> userConfigs = new List<IUserConfiguration>();

			// Auto tune needs three blocks, including "Wideband". Auto tune and map switch are the
			// only pages flagged to hide while the map is locked.
			if (pc5DataFile.GetConfigurationByName("Auto Tune") != null &&
				pc5DataFile.GetConfigurationByName("Feature Address Table") != null &&
				pc5DataFile.GetConfigurationByName("Wideband") != null)
			{
				var autotuneConfig = new AutoTuneUserConfig();
				autotuneConfig.DataFileToUserConfig(pc5DataFile);
				autotuneConfig.Visible = true;
				autotuneConfig.notVisibleWhenMapLocked = true;
				userConfigs.Add(autotuneConfig);
			}

			if (pc5DataFile.GetConfigurationByName("Quick Shifter") != null &&
                pc5DataFile.GetConfigurationByName("Feature Address Table") != null)
            {
                var quickshiftConfig = new QuickShiftUserConfig();
                // Quick shifter loads from three files through its own overload rather than the
                // base one-file method.
                quickshiftConfig.DataFileToUserConfig(pc5DataFile, sfmDataFile, ignDataFile);
                quickshiftConfig.Visible = true;
                userConfigs.Add(quickshiftConfig);
            }

            if (pc5DataFile.GetConfigurationByName("Accel Pump") != null &&
                pc5DataFile.GetConfigurationByName("Feature Address Table") != null)
            {
                var accelpumpConfig = new AccelPumpUserConfig();
                accelpumpConfig.DataFileToUserConfig(pc5DataFile);
                accelpumpConfig.Visible = true;
                userConfigs.Add(accelpumpConfig);
            }

			if (pc5DataFile.GetConfigurationByName("Start Fuel") != null &&
				pc5DataFile.GetConfigurationByName("Feature Address Table") != null)
			{
				var startFuelConfig = new StartFuelUserConfig();
				startFuelConfig.DataFileToUserConfig(pc5DataFile);
				startFuelConfig.Visible = true;
				userConfigs.Add(startFuelConfig);
			}

			if (pc5DataFile.GetConfigurationByName("Map Switch") != null &&
                pc5DataFile.GetConfigurationByName("Feature Address Table") != null)
            {
                var mapSwitchConfig = new MapSwitchUserConfig();
                mapSwitchConfig.DataFileToUserConfig(pc5DataFile);
                mapSwitchConfig.Visible = true;
                mapSwitchConfig.notVisibleWhenMapLocked = true;
                userConfigs.Add(mapSwitchConfig);
            }

            if (pc5DataFile.GetConfigurationByName("Rev Xtend") != null &&
                pc5DataFile.GetConfigurationByName("Feature Address Table") != null)
            {
                var revXtendConfig = new RevXtendUserConfig();
                revXtendConfig.DataFileToUserConfig(pc5DataFile);
                revXtendConfig.Visible = true;
                userConfigs.Add(revXtendConfig);
            }

			// From here on, each page depends on a single block and does not require the feature
			// address table.
			if (pc5DataFile.GetConfigurationByName("Engine Temperature") != null)
			{
				var engTempConfig = new EngineTemperatureUserConfig();
				engTempConfig.DataFileToUserConfig(pc5DataFile);
				engTempConfig.Visible = true;
				userConfigs.Add(engTempConfig);
			}

			if (pc5DataFile.GetConfigurationByName("Pressure") != null)
			{
				var pressureConfig = new PressureUserConfig();
				pressureConfig.DataFileToUserConfig(pc5DataFile);
				pressureConfig.Visible = true;
				userConfigs.Add(pressureConfig);
			}

			if (pc5DataFile.GetConfigurationByName("Global Trim") != null)
			{
				var globalTrimConfig = new GlobalTrimUserConfig();
				globalTrimConfig.DataFileToUserConfig(pc5DataFile);
				globalTrimConfig.Visible = true;
				userConfigs.Add(globalTrimConfig);
			}

			if (pc5DataFile.GetConfigurationByName("J1850") != null)
			{
				var j1850Config = new J1850UserConfig();
				j1850Config.DataFileToUserConfig(pc5DataFile);
				j1850Config.Visible = true;
				userConfigs.Add(j1850Config);
			}

			if (pc5DataFile.GetConfigurationByName("TPS") != null)
			{
				var tpsConfig = new ThrottlePositionUserConfig();
				tpsConfig.DataFileToUserConfig(pc5DataFile);
				tpsConfig.Visible = true;
				userConfigs.Add(tpsConfig);
			}

			// One "Speed Gear" block yields two pages, gear then speed, both read from the same
			// file.
			if (pc5DataFile.GetConfigurationByName("Speed Gear") != null)
            {
                var gearConfig = new GearUserConfig();
                gearConfig.DataFileToUserConfig(pc5DataFile);
                gearConfig.Visible = true;
                userConfigs.Add(gearConfig);

                var speedConfig = new SpeedUserConfig();
                speedConfig.DataFileToUserConfig(pc5DataFile);
                speedConfig.Visible = true;
                userConfigs.Add(speedConfig);
            }

            // The secondary fuel page is added whenever "Network" exists and only hidden when the
            // network page reports no SFM. DeassembleToDatafile does not check Visible, so a
            // hidden page in the list is still written.
            if (pc5DataFile.GetConfigurationByName("Network") != null)
            {
                var sfm2Config = new SecondaryFuelUserConfig();
                sfm2Config.DataFileToUserConfig(pc5DataFile);
                sfm2Config.Visible = true;
                userConfigs.Add(sfm2Config);

                var networkConfig = new NetworkUserConfig();
                networkConfig.DataFileToUserConfig(pc5DataFile);
                networkConfig.Visible = true;
                userConfigs.Add(networkConfig);

                //If SFM is not present, turn off visiblity for secondratFuelConfig
                if (networkConfig.SFMPresent == false)
                {
                    sfm2Config.Visible = false;
                }
            }

            if (pc5DataFile.GetConfigurationByName("O2") != null)
            {
                var o2Config = new O2UserConfig();
                o2Config.DataFileToUserConfig(pc5DataFile);
                o2Config.Visible = true;
                userConfigs.Add(o2Config);
            }

            // Launch control is read from pc5DataFile when it has the block, otherwise from
            // ignDataFile; at most one page is added.
            if (pc5DataFile != null && pc5DataFile.GetConfigurationByName("Launch Control") != null)
            {
                var launchControlConfig = new LaunchControlUserConfig();
                launchControlConfig.DataFileToUserConfig(pc5DataFile);
                launchControlConfig.Visible = true;
                userConfigs.Add(launchControlConfig);
            } else if (ignDataFile != null && ignDataFile.GetConfigurationByName("Launch Control") != null)
            {
                var launchControlConfig = new LaunchControlUserConfig();
                launchControlConfig.DataFileToUserConfig(ignDataFile);
                launchControlConfig.Visible = true;
                userConfigs.Add(launchControlConfig);
            }

			// Same preference as launch control: pc5DataFile first, then ignDataFile.
			if (pc5DataFile != null && pc5DataFile.GetConfigurationByName("Speed Limiter") != null)
			{
				var speedLimiterConfig = new SpeedLimiterUserConfig();
				speedLimiterConfig.DataFileToUserConfig(pc5DataFile);
				speedLimiterConfig.Visible = true;
				userConfigs.Add(speedLimiterConfig);
			}
			else if (ignDataFile != null && ignDataFile.GetConfigurationByName("Speed Limiter") != null)
			{
				var speedLimiterConfig = new SpeedLimiterUserConfig();
				speedLimiterConfig.DataFileToUserConfig(ignDataFile);
				speedLimiterConfig.Visible = true;
				userConfigs.Add(speedLimiterConfig);
			}

			return userConfigs;
        }
    }

    public static class UserConfigDeassamble
    {
        /// <summary>
        /// Writes every page in list order into dataFile and returns that same instance. Visible is
        /// not consulted, and a later page writing the same value overwrites an earlier one.
        /// </summary>
        public static DataFile DeassembleToDatafile(List<IUserConfiguration> userConfigs, DataFile dataFile, DataFile pc5DataFile)
        {
            foreach (IUserConfiguration userConfig in userConfigs)
            {
                // Rev x-tend is routed to its two-file overload with pc5DataFile so its key can be
                // checked against that file's serial number; its one-file override writes nothing.
                if (userConfig is RevXtendUserConfig)
                {
                    (userConfig as RevXtendUserConfig).UserConfigToDataFile(dataFile, pc5DataFile);
                }
                else
                {
                    userConfig.UserConfigToDataFile(dataFile);
                }
            }

			return dataFile;
		}
    }
}
