/*
 * Moves speed limiter settings between a DataFile and an editable page. The on/off switch is not
 * kept in the "Speed Limiter" section but in the Flags of the "Feature Address Table" section, so
 * both sections are read and written. From the limiter section the page takes the trigger input
 * channel and the trigger state. It also takes a speed limit, a TriggerByRPM flag mapped to a
 * two-way Source, and for gears 1 to 6 an RPM limit plus an enable bit held in a separate Gears
 * flag set. Flag sets are fetched with GetValue and changed through SetValue on the object
 * returned.
 */
using System;
using System.ComponentModel;
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Design;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Speed Limiter")]
    [PC5UserConfigurationDisplayPath("ConfigureFeature Enables and Input Selections")]
    public sealed class SpeedLimiterUserConfig : UserConfiguration
    {
        #region Configuration
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Enabled/Disabled")]
        [PC5UserConfigurationDescription("Specifies whether speed limiter is on or off.")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public bool Enabled { get; set; }

        /// <summary>
        /// Held as InputSwitch on the page; the write path casts it to DigitalProcessorChannel
        /// before storing, and the read path casts the stored value back to InputSwitch.
        /// </summary>
        [PC5UserConfigurationCategory("Switch Configuration")]
        [PC5UserConfigurationDisplayName("Switch")]
        [PC5UserConfigurationDescription("The switch used to trigger the speed limiter.")]
        public InputSwitch InputChannel { get; set; }

        /// <summary>
        /// Only two sources reach the file. RPM sets TriggerByRPM, and every other Source value is
        /// stored as TriggerByRPM false, which reads back as Speed.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Source")]
        [PC5UserConfigurationDescription("Specifies the source used for the speed limiter.")]
        public SpeedLimiterSource Source { get; set; }

        [PC5UserConfigurationCategory("Switch Configuration")]
        [PC5UserConfigurationDisplayName("Activate Switch Style")]
        [PC5UserConfigurationDescription("The digital logic state that triggers the speed limiter.")]
        public ActivateStyleSwitch SwitchStyle { get; set; }
        #endregion

        #region Speed
        /// <summary>
        /// Written back as a float. On read, Convert.ToSingle accepts whatever numeric type is
        /// stored.
        /// </summary>
        [PC5UserConfigurationCategory("Speed")]
        [PC5UserConfigurationDisplayName("Speed Limit")]
        [PC5UserConfigurationDescription("The target vehicle speed for the limiter while active.")]
        public float SpeedLimit { get; set; }
        #endregion

        #region Limits
        #region Gear1
        /// <summary>
        /// The limit and its enable bit are separate. A gear's RPM limit stays stored even while
        /// its bit in the Gears flags is cleared.
        /// </summary>
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 1 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 1 while the limiter is active.")]
        public ushort RPMLimit1 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 1 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 1 rpm limit is enabled.")]
        public bool Gear1Enabled { get; set; }
        #endregion
        #region Gear2
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 2 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 2 while the limiter is active.")]
        public ushort RPMLimit2 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 2 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 2 rpm limit is enabled.")]
        public bool Gear2Enabled { get; set; }
        #endregion
        #region Gear3
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 3 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 3 while the limiter is active.")]
        public ushort RPMLimit3 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 3 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 3 rpm limit is enabled.")]
        public bool Gear3Enabled { get; set; }
        #endregion
        #region Gear4
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 4 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 4 while the limiter is active.")]
        public ushort RPMLimit4 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 4 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 4 speed rpm is enabled.")]
        public bool Gear4Enabled { get; set; }
        #endregion
        #region Gear5
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 5 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 5 while the limiter is active.")]
        public ushort RPMLimit5 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 5 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 5 rpm limit is enabled.")]
        public bool Gear5Enabled { get; set; }
        #endregion
        #region Gear6
        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 6 RPM Limit")]
        [PC5UserConfigurationDescription("The target engine RPM limits for gear 6 while the limiter is active.")]
        public ushort RPMLimit6 { get; set; }

        [PC5UserConfigurationCategory("RPM")]
        [PC5UserConfigurationDisplayName("Gear 6 Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the Gear 6 rpm limit is enabled.")]
        public bool Gear6Enabled { get; set; }
        #endregion
        #endregion

        public SpeedLimiterUserConfig()
            : base()
        {
        }

        /// <summary>
        /// Reads the feature table first for Enabled, then the "Speed Limiter" section. Neither
        /// section is null-checked here, so both must exist, or the next member access throws.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var featureTable = (FeatureFlags)(((Configuration)dataFile.GetConfigurationByName("Feature Address Table"))
                                .GetValue("Flags"));
            Enabled = ((bool)((Configuration)featureTable).GetValue("SpeedLimiter"));

            var config = dataFile.GetConfigurationByName("Speed Limiter");
            InputChannel = (InputSwitch)config.GetValue("InputChannel");
            var flags = (SpeedLimiterFlags)config.GetValue("Flags");
            // A set TriggerByRPM bit selects RPM and a cleared one selects Speed, so after a load
            // Source holds only one of those two values.
            if ((bool)(((Configuration)flags).GetValue("TriggerByRPM")))
                Source = SpeedLimiterSource.RPM;
            else
                Source = SpeedLimiterSource.Speed;
            SwitchStyle = (ActivateStyleSwitch)config.GetValue("TriggerState");

            // Convert.ToSingle turns a stored null into 0 rather than throwing.
            SpeedLimit = Convert.ToSingle(config.GetValue("SpeedLimit"));

            var gears = (GearLimiterFlags)config.GetValue("Gears");
            // Convert.ToUInt16 throws OverflowException when the stored number is outside 0 to
            // 65535, for example 70000 or -1, which stops the load at that gear. A stored 1500.5
            // rounds to the nearest even value, 1500.
            RPMLimit1 = Convert.ToUInt16(config.GetValue("RPMLimit1"));
            Gear1Enabled = (bool)(((Configuration)gears).GetValue("Gear1"));
            RPMLimit2 = Convert.ToUInt16(config.GetValue("RPMLimit2"));
            Gear2Enabled = (bool)(((Configuration)gears).GetValue("Gear2"));
            RPMLimit3 = Convert.ToUInt16(config.GetValue("RPMLimit3"));
            Gear3Enabled = (bool)(((Configuration)gears).GetValue("Gear3"));
            RPMLimit4 = Convert.ToUInt16(config.GetValue("RPMLimit4"));
            Gear4Enabled = (bool)(((Configuration)gears).GetValue("Gear4"));
            RPMLimit5 = Convert.ToUInt16(config.GetValue("RPMLimit5"));
            Gear5Enabled = (bool)(((Configuration)gears).GetValue("Gear5"));
            RPMLimit6 = Convert.ToUInt16(config.GetValue("RPMLimit6"));
            Gear6Enabled = (bool)(((Configuration)gears).GetValue("Gear6"));
        }

        /// <summary>
        /// The feature flag is written before the limiter section is looked up, so Enabled is
        /// stored even when the "Speed Limiter" section is missing. The feature table itself is not
        /// null-checked.
        /// </summary>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            var featureTable = (FeatureFlags)(((Configuration)dataFile.GetConfigurationByName("Feature Address Table"))
                                .GetValue("Flags"));
            ((Configuration)featureTable).SetValue("SpeedLimiter", Enabled);

            var config = dataFile.GetConfigurationByName("Speed Limiter");
            // Without the limiter section, nothing beyond Enabled is written and no exception is
            // raised.
            if (config != null)
            {
                config.SetValue("InputChannel", (DigitalProcessorChannel)InputChannel);
                // TriggerByRPM is changed on the flag object returned by GetValue; that object is
                // not passed back through SetValue afterwards.
                var flags = (SpeedLimiterFlags)config.GetValue("Flags");
                if (Source == SpeedLimiterSource.RPM)
                    ((Configuration)flags).SetValue("TriggerByRPM", true);
                else
                    ((Configuration)flags).SetValue("TriggerByRPM", false);

                // SwitchStyle is cast to DigitalState, the reverse of the read-side cast of the
                // stored TriggerState.
                config.SetValue("TriggerState", (DigitalState)this.SwitchStyle);
                config.SetValue("SpeedLimit", this.SpeedLimit);
                // Each gear writes its RPM limit into the section and its enable bit into the
                // Gears flags, in gear order 1 to 6.
                var gears = (GearLimiterFlags)config.GetValue("Gears");
                config.SetValue("RPMLimit1", this.RPMLimit1);
                ((Configuration)gears).SetValue("Gear1", this.Gear1Enabled);
                config.SetValue("RPMLimit2", this.RPMLimit2);
                ((Configuration)gears).SetValue("Gear2", this.Gear2Enabled);
                config.SetValue("RPMLimit3", this.RPMLimit3);
                ((Configuration)gears).SetValue("Gear3", this.Gear3Enabled);
                config.SetValue("RPMLimit4", this.RPMLimit4);
                ((Configuration)gears).SetValue("Gear4", this.Gear4Enabled);
                config.SetValue("RPMLimit5", this.RPMLimit5);
                ((Configuration)gears).SetValue("Gear5", this.Gear5Enabled);
                config.SetValue("RPMLimit6", this.RPMLimit6);
                ((Configuration)gears).SetValue("Gear6", this.Gear6Enabled);
            }
        }

        /// <summary>
        /// Files this page under feature enables, in line with its display path, rather than the
        /// inputs group used by the gear and speed pages.
        /// </summary>
        public override DORLATIX.Devices.Configs.USER_CFG_TYPE GetConfigType()
        {
            return DORLATIX.Devices.Configs.USER_CFG_TYPE.FEATURE_ENABLES;
        }
    }
}
