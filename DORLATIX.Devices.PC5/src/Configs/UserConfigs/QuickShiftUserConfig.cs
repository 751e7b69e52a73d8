/*
 * Moves quick shifter settings between editable properties and data files. The one-file read takes
 * the enable flag from the Feature Address Table flags and the trigger, RPM, interval, per-gear
 * kill times and mode from "Quick Shifter", but it does not set KillMode. The three-file read
 * calls it and then derives KillMode from the PC5 file's enabled channels and their SystemInfo
 * types. It also merges in the SFM and IM5 files when the network settings mark those modules
 * present. The write reverses this, turning KillMode back into per-channel enable states for the
 * one file it is given.
 */
using System;
using System.ComponentModel;

using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Quick Shifter")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class QuickShiftUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether quick shifter is on or off")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Switch")]
        [PC5UserConfigurationDescription("The switch input used to trigger the quick shift event")]
        public InputSwitch InputChannel { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Switch Style")]
        [PC5UserConfigurationDescription("The switch style to trigger the quick shift event")]
        public SwitchStyle TriggerEdge { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Minimum RPM")]
        [PC5UserConfigurationDescription("The minimum RPM that the vehicle must be above to trigger a quick shift event")]
        public ushort MinimumRPM { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Shift Interval (mSec)")]
        [PC5UserConfigurationDescription("The time in milliseconds required to elapse between quick shift events")]
        public ushort FilterTime { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Kill Mode")]
        [PC5UserConfigurationDescription("The kill mode required for the quick shifter")]
        public KillMode KillMode { get; set; }

        /// <summary>
        /// The five per-gear kill times are read and written as separate entries, KillTimeShift1to2
        /// to KillTimeShift5to6; KillTimeAllGears below shares storage with the first.
        /// </summary>
        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("1-2 Shift")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 1 to 2")]
        public float KillTimeShift1to2 { get; set; }

        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("2-3 Shift")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 2 to 3")]
        public float KillTimeShift2to3 { get; set; }

        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("3-4 Shift")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 3 to 4")]
        public float KillTimeShift3to4 { get; set; }

        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("4-5 Shift")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 4 to 5")]
        public float KillTimeShift4to5 { get; set; }

        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("5-6 Shift")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting from gear 5 to 6")]
        public float KillTimeShift5to6 { get; set; }

        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Mode")]
        [PC5UserConfigurationDescription("The mode for the quick shifter configuration")]
        public QuickShiftMode QuickShiftMode { get; set; }

        /// <summary>
        /// Aliases KillTimeShift1to2: reading returns the 1-2 time, and writing changes only that
        /// field. The other four gear times keep their own values, and UserConfigToDataFile writes
        /// them unchanged.
        /// </summary>
        [PC5UserConfigurationCategory("Kill Times (mSec)")]
        [PC5UserConfigurationDisplayName("All Shifts")]
        [PC5UserConfigurationDescription("The time in milliseconds to kill the channel output during a quick shift event when shifting gears")]
        public float KillTimeAllGears
        {
            get
            {
                return KillTimeShift1to2;
            }
            set
            {
                KillTimeShift1to2 = value;
            }
        }

        /// <summary>
        /// Full read path: it loads the PC5 settings and derives KillMode from the PC5 file's
        /// channels. It then reads the network settings from the same PC5 file to learn whether the
        /// SFM and IM5 modules are present, and folds in their kill modes. A null sfmDataFile or
        /// ignDataFile skips that module.
        /// </summary>
        public void DataFileToUserConfig(DataFile pc5DataFile, DataFile sfmDataFile, DataFile ignDataFile)
        {
            // The one-file overload leaves KillMode unchanged, so it is set from the channels
            // below.
            this.DataFileToUserConfig(pc5DataFile);
            KillMode = KillMode.None;
            KillMode = this.GetKillMode(pc5DataFile);
            NetworkUserConfig networkUserConfig = new NetworkUserConfig();
            // Only SFMPresent and IM5Present are used from the network settings, and a module's
            // file is ignored unless its flag is set, even when the file is passed.
            networkUserConfig.DataFileToUserConfig(pc5DataFile);
            if(networkUserConfig != null)
            {
                if (networkUserConfig.SFMPresent && sfmDataFile != null)
                {
                    // SFM is present, so we need to read its quick shift settings as well
                    KillMode sfmKillMode = this.GetKillMode(sfmDataFile);
                    // SFM merge rule: a None result takes the SFM mode, and IgnitionOnly combined
                    // with an SFM FuelOnly becomes Both. Any other pairing, such as FuelOnly here
                    // with IgnitionOnly from the SFM, keeps the current value.
                    if (KillMode == KillMode.None)
                    {
                        KillMode = sfmKillMode;
                    }
                    else if (KillMode == KillMode.IgnitionOnly && sfmKillMode == KillMode.FuelOnly)
                    {
                        KillMode = KillMode.Both;
                    }
                }
                if (networkUserConfig.IM5Present && ignDataFile != null)
                {
                    // IM5 is present, so we need to read its quick shift settings as well
                    KillMode ignKillMode = this.GetKillMode(ignDataFile);
                    // The IM5 merge runs after the SFM merge and works on its result. For example,
                    // PC5 None, SFM FuelOnly and IM5 IgnitionOnly gives FuelOnly after the SFM
                    // step and Both here. None takes the IM5 mode, FuelOnly with an IM5
                    // IgnitionOnly becomes Both, and other pairings keep the current value.
                    if (KillMode == KillMode.None)
                    {
                        KillMode = ignKillMode;
                    }
                    else if (KillMode == KillMode.FuelOnly && ignKillMode == KillMode.IgnitionOnly)
                    {
                        KillMode = KillMode.Both;
                    }
                }
            }
            this.KillTimeAllGears = this.KillTimeShift1to2;
        }

        /// <summary>
        /// Reads everything except KillMode, which keeps whatever value it had before the call, so
        /// callers that need it use the three-file overload.
        /// </summary>
        public override void DataFileToUserConfig(DataFile pc5DataFile)
        {
            FeatureFlags featureAddressts = (FeatureFlags)pc5DataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
            this.Enabled = featureAddressts.QuickShift;

            Configuration configuration = pc5DataFile.GetConfigurationByName("Quick Shifter");
            InputChannel = (InputSwitch)configuration.GetValue("InputChannel");
            TriggerEdge = (SwitchStyle)configuration.GetValue("TriggerEdge");
            // Convert.ToUInt16 throws OverflowException for a stored value outside 0 to 65535, and
            // the kill times are converted to float with Convert.ToSingle.
            MinimumRPM = Convert.ToUInt16(configuration.GetValue("MinimumRPM"));
            FilterTime = Convert.ToUInt16(configuration.GetValue("FilterTime"));
            KillTimeShift1to2 = Convert.ToSingle(configuration.GetValue("KillTimeShift1to2"));
            KillTimeShift2to3 = Convert.ToSingle(configuration.GetValue("KillTimeShift2to3"));
            KillTimeShift3to4 = Convert.ToSingle(configuration.GetValue("KillTimeShift3to4"));
            KillTimeShift4to5 = Convert.ToSingle(configuration.GetValue("KillTimeShift4to5"));
            KillTimeShift5to6 = Convert.ToSingle(configuration.GetValue("KillTimeShift5to6"));
            // KillMode is determined further on by examining channels
            QuickShiftMode = (QuickShiftMode)configuration.GetValue("Mode");
        }

        /// <summary>
        /// Combines the four ChannelMode entries of a file's Quick Shifter configuration with that
        /// file's SystemInfo channel types into None, FuelOnly, IgnitionOnly or Both. An enabled
        /// Fuel channel contributes fuel and an enabled Ignition channel contributes ignition;
        /// disabled channels and channels of any other type contribute nothing.
        /// </summary>
        private KillMode GetKillMode(DataFile dataFile)
        {
            KillMode killMode = KillMode.None;

            Configuration configuration = dataFile.GetConfigurationByName("Quick Shifter");

            QuickShiftChannelMode ch1Mode = (QuickShiftChannelMode)configuration.GetValue("ChannelMode1");
            QuickShiftChannelMode ch2Mode = (QuickShiftChannelMode)configuration.GetValue("ChannelMode2");
            QuickShiftChannelMode ch3Mode = (QuickShiftChannelMode)configuration.GetValue("ChannelMode3");
            QuickShiftChannelMode ch4Mode = (QuickShiftChannelMode)configuration.GetValue("ChannelMode4");

            // Channel N's mode is paired with SystemInfoN from the same data file passed in, so
            // each file is classified by its own channel types.
            SystemInfo systemInfo = (SystemInfo)dataFile.GetConfigurationByType(typeof(SystemInfo));

            // Channel 1 starts from None, so it can only give FuelOnly or IgnitionOnly, or leave
            // None.
            if (ch1Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo1.ChannelType == ChannelType.Fuel)
            {
                killMode = KillMode.FuelOnly;
            }
            else if (ch1Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo1.ChannelType == ChannelType.Ignition)
            {
                killMode = KillMode.IgnitionOnly;
            }

            // From channel 2 on, a contribution of the other kind upgrades the result to Both and
            // one of the same kind keeps it. For example, channel 1 enabled as Fuel and channel 2
            // enabled as Ignition yields Both. Channel 2 needs no Both case because channel 1
            // cannot produce Both.
            if (ch2Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo2.ChannelType == ChannelType.Fuel)
            {
                if (killMode == KillMode.FuelOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.FuelOnly;
                }
                else if (killMode == KillMode.IgnitionOnly)
                {
                    killMode = KillMode.Both;
                }
            }
            else if (ch2Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo2.ChannelType == ChannelType.Ignition)
            {
                if (killMode == KillMode.FuelOnly)
                {
                    killMode = KillMode.Both;
                }
                else if (killMode == KillMode.IgnitionOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.IgnitionOnly;
                }
            }

            // Channels 3 and 4 can meet a Both result from earlier channels, and their extra
            // branches keep it as Both; once the result is Both, it cannot go back.
            if (ch3Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo3.ChannelType == ChannelType.Fuel)
            {
                if (killMode == KillMode.FuelOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.FuelOnly;
                }
                else if (killMode == KillMode.IgnitionOnly)
                {
                    killMode = KillMode.Both;
                }
                else if (killMode == KillMode.Both)
                {
                    killMode = KillMode.Both;
                }
            }
            else if (ch3Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo3.ChannelType == ChannelType.Ignition)
            {
                if (killMode == KillMode.FuelOnly)
                {
                    killMode = KillMode.Both;
                }
                else if (killMode == KillMode.IgnitionOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.IgnitionOnly;
                }
                else if (killMode == KillMode.Both)
                {
                    killMode = KillMode.Both;
                }
            }

            if (ch4Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo4.ChannelType == ChannelType.Fuel)
            {
                if (killMode == KillMode.FuelOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.FuelOnly;
                }
                else if (killMode == KillMode.IgnitionOnly)
                {
                    killMode = KillMode.Both;
                }
                else if (killMode == KillMode.Both)
                {
                    killMode = KillMode.Both;
                }
            }
            else if (ch4Mode == QuickShiftChannelMode.Enabled && systemInfo.SystemInfo4.ChannelType == ChannelType.Ignition)
            {
                if (killMode == KillMode.FuelOnly)
                {
                    killMode = KillMode.Both;
                }
                else if (killMode == KillMode.IgnitionOnly || killMode == KillMode.None)
                {
                    killMode = KillMode.IgnitionOnly;
                }
                else if (killMode == KillMode.Both)
                {
                    killMode = KillMode.Both;
                }
            }

            return killMode;
        }

        /// <summary>
        /// Writes the enable flag and the trigger, timing and mode values to the given file. It
        /// then sets ChannelMode1 to ChannelMode4 from KillMode and that file's SystemInfo channel
        /// types. Only this one file is written; the SFM and IM5 files read by the three-file
        /// overload are not updated here.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            Configuration configuration = dataFile.GetConfigurationByName("Feature Address Table");

            FeatureFlags featureAddressts = (FeatureFlags)configuration.GetValue("Flags");
            featureAddressts.SetValue("QuickShift", this.Enabled);
            
            configuration = dataFile.GetConfigurationByName("Quick Shifter");
            configuration.SetValue("InputChannel", this.InputChannel);
            configuration.SetValue("TriggerEdge", this.TriggerEdge);
            configuration.SetValue("MinimumRPM", this.MinimumRPM);
            configuration.SetValue("FilterTime", this.FilterTime);
            configuration.SetValue("KillTimeShift1to2", this.KillTimeShift1to2);
            configuration.SetValue("KillTimeShift2to3", this.KillTimeShift2to3);
            configuration.SetValue("KillTimeShift3to4", this.KillTimeShift3to4);
            configuration.SetValue("KillTimeShift4to5", this.KillTimeShift4to5);
            configuration.SetValue("KillTimeShift5to6", this.KillTimeShift5to6);

            // Channel types come from the file being written, so the same KillMode enables
            // different channels on files whose channel types differ.
            SystemInfo systemInfo = (SystemInfo) dataFile.GetConfigurationByType(typeof(SystemInfo));
            
            // A channel is Enabled when its type matches KillMode and Disabled otherwise; for
            // example, IgnitionOnly with channel types Fuel, Ignition, Ignition, Fuel writes
            // Disabled, Enabled, Enabled, Disabled. For None, or any KillMode outside these three
            // branches, no ChannelMode value is written and the file keeps its existing channel
            // modes.
            if (this.KillMode == KillMode.FuelOnly)
            {
                if (systemInfo.SystemInfo1.ChannelType == ChannelType.Fuel)
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo2.ChannelType == ChannelType.Fuel)
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo3.ChannelType == ChannelType.Fuel)
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo4.ChannelType == ChannelType.Fuel)
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Disabled);
                }
            }
            else if (this.KillMode == KillMode.IgnitionOnly)
            {
                if (systemInfo.SystemInfo1.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo2.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo3.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo4.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Disabled);
                }
            }
            else if (this.KillMode == KillMode.Both)
            {
                // Both enables each channel typed Fuel or Ignition and disables channels of any
                // other type.
                if (systemInfo.SystemInfo1.ChannelType == ChannelType.Fuel || systemInfo.SystemInfo1.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode1", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo2.ChannelType == ChannelType.Fuel || systemInfo.SystemInfo2.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode2", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo3.ChannelType == ChannelType.Fuel || systemInfo.SystemInfo3.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode3", QuickShiftChannelMode.Disabled);
                }

                if (systemInfo.SystemInfo4.ChannelType == ChannelType.Fuel || systemInfo.SystemInfo4.ChannelType == ChannelType.Ignition)
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Enabled);
                }
                else
                {
                    configuration.SetValue("ChannelMode4", QuickShiftChannelMode.Disabled);
                }
            }

            // Mode is written for every KillMode, including None, unlike the channel modes.
            configuration.SetValue("Mode", this.QuickShiftMode);
        }

        /// <summary>
        /// Reports this setting as a calibration configuration, unlike PressureUserConfig, which
        /// reports an input type.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.CALIBRATION;
        }
    }
}
