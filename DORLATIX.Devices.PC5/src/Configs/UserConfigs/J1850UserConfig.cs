/*
 * Mirrors the "J1850" configuration of a device data file as an interface enable bit and seventeen
 * per-channel enable bits. The interface bit comes from the configuration's "Flags" entry and the
 * channel bits from its "Channels" entry. Channels is a J1850ChannelFlags object that the
 * constructor creates once and every load updates property by property, so its reference never
 * changes. Writing copies the same bits back by name into the data file's own flag objects. It
 * skips everything when the configuration lookup returns null.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Harley ECM")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class J1850UserConfig : UserConfiguration
    {
        /// <summary>
        /// Maps to the "InterfaceEnabled" bit inside the "Flags" entry rather than to a top-level
        /// value, and is shown as Enabled/Disabled through BoolEnabledDisabledTypeConverter.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Diagnostic Port Enabled")]
        [PC5UserConfigurationDescription("Specifies whether the diagnostic port is enabled")]
        [TypeConverter(typeof(BoolEnabledDisabledTypeConverter))]
        public Boolean InterfaceEnabled { get; set; }

        /// <summary>
        /// With a private setter, only this class assigns the object, and it does so only in the
        /// constructor; loads change its members in place.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Channels Enabled")]
        [PC5UserConfigurationDescription("The individual enables/disables for various channels")]
        [ReadOnly(true)]
        public J1850ChannelFlags Channels { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public J1850UserConfig()
        {
            // Created here so that DataFileToUserConfig can assign its members straight away;
            // without it, the first load would dereference null.
            Channels = new J1850ChannelFlags();
        }

        /// <summary>
        /// Translates the binary device data file into this user configuration.
        /// </summary>
        /// <param name="dataFile">Binary device data file to translate.</param>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            //Extract the configuration for the J1850 module
            Configuration j1850Config = dataFile.GetConfigurationByName("J1850");

            //Extract the parameters from the parameter set.
            J1850Flags flags = (J1850Flags)j1850Config.GetValue("Flags");
            // The cast unboxes the stored object, so the "InterfaceEnabled" value must be a boxed
            // bool or an InvalidCastException follows.
            InterfaceEnabled = (Boolean)flags.GetValue("InterfaceEnabled");

            //Extract the channel enables
            J1850ChannelFlags channelFlags = (J1850ChannelFlags)j1850Config.GetValue("Channels");
            // Each channel bit is read by its string name from the data file's flags and assigned
            // to the property of the same name on Channels. Adding a channel therefore means
            // adding a matching line here and in UserConfigToDataFile.
            Channels.AccelEnrichment = (Boolean)channelFlags.GetValue("AccelEnrichment");
            Channels.BatteryVoltage = (Boolean)channelFlags.GetValue("BatteryVoltage");
            Channels.DecelEnleanment = (Boolean)channelFlags.GetValue("DecelEnleanment");
            Channels.EngineRPM = (Boolean)channelFlags.GetValue("EngineRPM");
            Channels.EngineTemperature = (Boolean)channelFlags.GetValue("EngineTemperature");
            Channels.IdleAirControlPosition = (Boolean)channelFlags.GetValue("IdleAirControlPosition");
            Channels.IgnitionAdvanceFront = (Boolean)channelFlags.GetValue("IgnitionAdvanceFront");
            Channels.IgnitionAdvanceRear = (Boolean)channelFlags.GetValue("IgnitionAdvanceRear");
            Channels.IntakeAirTemperature = (Boolean)channelFlags.GetValue("IntakeAirTemperature");
            Channels.KnockFront = (Boolean)channelFlags.GetValue("KnockFront");
            Channels.KnockRear = (Boolean)channelFlags.GetValue("KnockRear");
            Channels.ManifoldPressure = (Boolean)channelFlags.GetValue("ManifoldPressure");
            Channels.PulseWidthFront = (Boolean)channelFlags.GetValue("PulseWidthFront");
            Channels.PulseWidthRear = (Boolean)channelFlags.GetValue("PulseWidthRear");
            Channels.TargetIdleRPM = (Boolean)channelFlags.GetValue("TargetIdleRPM");
            Channels.ThrottlePosition = (Boolean)channelFlags.GetValue("ThrottlePosition");
            Channels.VehicleSpeed = (Boolean)channelFlags.GetValue("VehicleSpeed");
        }

        /// <summary>
        /// Translates this user configuration into the binary device data file.
        /// </summary>
        /// <param name="dataFile">Binary device data file to store the translation.</param>
        public override void UserConfigToDataFile(DataFile dataFile)
        {
            //Store to flags
            Configuration j1850Config = dataFile.GetConfigurationByName("J1850");
            if (j1850Config != null)
            {
                // Only the InterfaceEnabled value of Flags is set here.
                J1850Flags flags = (J1850Flags)j1850Config.GetValue("Flags");
                flags.SetValue("InterfaceEnabled", InterfaceEnabled);

                //Store the channel enables
                J1850ChannelFlags channelFlags = (J1850ChannelFlags)j1850Config.GetValue("Channels");
                // Writes the same seventeen bits in the same order as the read path, so a load
                // followed by a store leaves these values unchanged unless Channels was edited in
                // between.
                channelFlags.SetValue("AccelEnrichment", Channels.AccelEnrichment);
                channelFlags.SetValue("BatteryVoltage", Channels.BatteryVoltage);
                channelFlags.SetValue("DecelEnleanment", Channels.DecelEnleanment);
                channelFlags.SetValue("EngineRPM", Channels.EngineRPM);
                channelFlags.SetValue("EngineTemperature", Channels.EngineTemperature);
                channelFlags.SetValue("IdleAirControlPosition", Channels.IdleAirControlPosition);
                channelFlags.SetValue("IgnitionAdvanceFront", Channels.IgnitionAdvanceFront);
                channelFlags.SetValue("IgnitionAdvanceRear", Channels.IgnitionAdvanceRear);
                channelFlags.SetValue("IntakeAirTemperature", Channels.IntakeAirTemperature);
                channelFlags.SetValue("KnockFront", Channels.KnockFront);
                channelFlags.SetValue("KnockRear", Channels.KnockRear);
                channelFlags.SetValue("ManifoldPressure", Channels.ManifoldPressure);
                channelFlags.SetValue("PulseWidthFront", Channels.PulseWidthFront);
                channelFlags.SetValue("PulseWidthRear", Channels.PulseWidthRear);
                channelFlags.SetValue("TargetIdleRPM", Channels.TargetIdleRPM);
                channelFlags.SetValue("ThrottlePosition", Channels.ThrottlePosition);
                channelFlags.SetValue("VehicleSpeed", Channels.VehicleSpeed);
            }
        }

        /// <summary>
        /// Also reported as an input configuration.
        /// </summary>
        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.USER_CFG_TYPE_INPUT;
        }
    }
}
