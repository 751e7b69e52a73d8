/*
 * Reduces the throttle position translation table of the "TPS" section to two editable endpoint
 * voltages, and turns edited endpoints back into a two-point table. Reading takes the first point
 * and the last point given by NumTranslations, and calls the endpoint with the higher TPS "open".
 * Writing repeats that selection on the current table and rewrites the table only when the page
 * values differ from it, so an unedited table of any length is left as it was.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Channels;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    [PC5UserConfigurationDisplayName("Throttle Position")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class ThrottlePositionUserConfig : UserConfiguration, IThrottleConfig
    {
        /// <summary>
        /// The lower-case properties carry the display attributes and hold the values. OpenVoltage
        /// and ClosedVoltage below read and write this same storage.
        /// </summary>
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Closed Voltage")]
        [PC5UserConfigurationDescription("The voltage reading when the throttle is closed")]
        public float closedVoltage { get; set; }
        
        [PC5UserConfigurationCategory("Configuration")]
        [PC5UserConfigurationDisplayName("Open Voltage")]
        [PC5UserConfigurationDescription("The voltage reading when the throttle is wide open")]
        public float openVoltage { get; set; }

        /// <summary>
        /// Passes through to openVoltage, so a change made through either name is seen through
        /// both.
        /// </summary>
        public float OpenVoltage
        {
            get
            {
                return openVoltage;
            }
            set
            {
                openVoltage = value;
            }
        }

        public float ClosedVoltage
        {
            get
            {
                return closedVoltage;
            }
            set
            {
                closedVoltage = value;
            }
        }

        public ChannelID VoltageChannel { get; internal set; }

        public ThrottlePositionUserConfig()
            : base()
        {
        }

        /// <summary>
        /// No null check on the section here, so "TPS" must exist. Points between the first and the
        /// last are ignored.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var config = (Tps)dataFile.GetConfigurationByName("TPS");
            var volt1 = config.TPSTranslation1.Voltage;
            var tps1 = config.TPSTranslation1.TPS;
            var volt2 = config.TPSTranslation2.Voltage;
            var tps2 = config.TPSTranslation2.TPS;
            // Any NumTranslations outside 3 to 10, such as 2, 0 or 11, leaves point 2 as the far
            // endpoint.
            if (config.NumTranslations == 3)
            {
                volt2 = config.TPSTranslation3.Voltage;
                tps2 = config.TPSTranslation3.TPS;
            }
            else if (config.NumTranslations == 4)
            {
                volt2 = config.TPSTranslation4.Voltage;
                tps2 = config.TPSTranslation4.TPS;
            }
            else if (config.NumTranslations == 5)
            {
                volt2 = config.TPSTranslation5.Voltage;
                tps2 = config.TPSTranslation5.TPS;
            }
            else if (config.NumTranslations == 6)
            {
                volt2 = config.TPSTranslation6.Voltage;
                tps2 = config.TPSTranslation6.TPS;
            }
            else if (config.NumTranslations == 7)
            {
                volt2 = config.TPSTranslation7.Voltage;
                tps2 = config.TPSTranslation7.TPS;
            }
            else if (config.NumTranslations == 8)
            {
                volt2 = config.TPSTranslation8.Voltage;
                tps2 = config.TPSTranslation8.TPS;
            }
            else if (config.NumTranslations == 9)
            {
                volt2 = config.TPSTranslation9.Voltage;
                tps2 = config.TPSTranslation9.TPS;
            }
            else if (config.NumTranslations == 10)
            {
                volt2 = config.TPSTranslation10.Voltage;
                tps2 = config.TPSTranslation10.TPS;
            }

            // Whichever endpoint has the higher TPS becomes "open". This
            // supports sensors whose voltage falls as the throttle opens. For example, point 1 at
            // 4.5 V and 0% with last point 0.5 V and 100% gives open 0.5 and closed 4.5, since
            // tps2 exceeds tps1.
            if (tps1 > tps2)
            {
                this.openVoltage = volt1;
                this.closedVoltage = volt2;
            }
            else
            {
                // Equal TPS at both endpoints also lands here, so volt2 is taken as open.
                this.openVoltage = volt2;
                this.closedVoltage = volt1;
            }
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
            var config = (Tps)dataFile.GetConfigurationByName("TPS");
            if (config != null)
            {
                // The endpoints are recomputed from the table as it is now, in the same way as on
                // read, to tell whether the page values were edited.
                var volt1 = config.TPSTranslation1.Voltage;
                var tps1 = config.TPSTranslation1.TPS;
                var volt2 = config.TPSTranslation2.Voltage;
                var tps2 = config.TPSTranslation2.TPS;
                if (config.NumTranslations == 3)
                {
                    volt2 = config.TPSTranslation3.Voltage;
                    tps2 = config.TPSTranslation3.TPS;
                }
                else if (config.NumTranslations == 4)
                {
                    volt2 = config.TPSTranslation4.Voltage;
                    tps2 = config.TPSTranslation4.TPS;
                }
                else if (config.NumTranslations == 5)
                {
                    volt2 = config.TPSTranslation5.Voltage;
                    tps2 = config.TPSTranslation5.TPS;
                }
                else if (config.NumTranslations == 6)
                {
                    volt2 = config.TPSTranslation6.Voltage;
                    tps2 = config.TPSTranslation6.TPS;
                }
                else if (config.NumTranslations == 7)
                {
                    volt2 = config.TPSTranslation7.Voltage;
                    tps2 = config.TPSTranslation7.TPS;
                }
                else if (config.NumTranslations == 8)
                {
                    volt2 = config.TPSTranslation8.Voltage;
                    tps2 = config.TPSTranslation8.TPS;
                }
                else if (config.NumTranslations == 9)
                {
                    volt2 = config.TPSTranslation9.Voltage;
                    tps2 = config.TPSTranslation9.TPS;
                }
                else if (config.NumTranslations == 10)
                {
                    volt2 = config.TPSTranslation10.Voltage;
                    tps2 = config.TPSTranslation10.TPS;
                }

                float openV = volt2;
                float closedV = volt1;

                if (tps1 > tps2)
                {
                    openV = volt1;
                    closedV = volt2;
                }

                // This is an exact float comparison. Values that were loaded and not edited
                // compare equal, so the table is left untouched, while any edit to either voltage
                // triggers the rewrite.
                if (openV != this.openVoltage || closedV != this.closedVoltage)
                {
                    // The table is collapsed to a straight line: closed voltage at 0% and open
                    // voltage at 100%. For example, a three-point table of 0.5 V at 0%, 2.5 V at
                    // 40% and 4.5 V at 100%, with open edited to 4.6, becomes 0.5 V at 0% and 4.6
                    // V at 100%. Points 3 to 10 keep their old values but fall outside
                    // NumTranslations.
                    config.NumTranslations = 2;

                    config.TPSTranslation1.Voltage = this.closedVoltage;
                    config.TPSTranslation1.TPS = 0.0f;

                    config.TPSTranslation2.Voltage = this.openVoltage;
                    config.TPSTranslation2.TPS = 100.0f;
                }
            }
        }

        /// <summary>
        /// Groups this page with the other input configurations.
        /// </summary>
        public override DORLATIX.Devices.Configs.USER_CFG_TYPE GetConfigType()
        {
            return DORLATIX.Devices.Configs.USER_CFG_TYPE.CONFIG_INPUTS;
        }
    }
}
