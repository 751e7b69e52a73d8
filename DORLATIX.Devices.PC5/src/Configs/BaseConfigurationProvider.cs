/*
 * Declares the configuration provider for the PC5 family, which tells the configuration framework
 * which configuration types it supplies. The class-level attributes carry its name, company and
 * description, and GetDescription returns a localized form of the base class's description for a
 * given plugin type. Dynamic always reports true. ConfigurationNames maps each supported
 * configuration class, AutoTune among them, to its registered name through Configuration.GetName.
 * A configuration class that is left out of that list is not advertised by this provider.
 */
using System;
using DORLATIX.Maps;
using DORLATIX.Files.Binary;
using DORLATIX.Devices.Configs;

//for intellisense
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Provides definition of the configurations for the pc5 product family.
    /// </summary>
    [ConfigurationProviderName("PC5 Configuration Provider")]
    [ConfigurationProviderCompany("Brirolio Research Inc")]
    [ConfigurationProviderDescription("Provides definitions of the PC5 family configurations")]
    public class BaseConfigurationProvider : ConfigurationProvider
    {
        /// <summary>
        /// Specifies whether the definition is dynamic.
        /// </summary>
        public override bool Dynamic
        {
            // Returns a constant true, so every instance reports its definition as dynamic
            // whatever configurations it lists.
            get { return (true); }
        }

        /// <summary>
        /// Gets the desctiption of the plugin type.
        /// </summary>
        public override string GetDescription(Type pluginType)
        {
            // The text still comes from the base class's lookup for pluginType, and only the
            // returned string is passed through Localize. Overriding here changes how the
            // description is presented, not where it comes from.
            return (base.GetDescription(pluginType).Localize(true));
        }

        /// <summary>
        /// Gets an array of names containing the supported configuration names.
        /// </summary>
        public override string[] ConfigurationNames
        {
            // A new array is built on every get, so a caller that changes or reorders the returned
            // names does not affect later calls.
            get
            {
                // The names are taken from the types through Configuration.GetName rather than
                // written as literals, so each entry follows whatever name that type reports.
                // Supporting another configuration means adding its type to this list; the list
                // holds 39 entries.
                return (new string[]
                {
                    Configuration.GetName(typeof(Configs.AccelPump)),
                    Configuration.GetName(typeof(Configs.Analog)),
                    Configuration.GetName(typeof(Configs.AutoTune)),
                    Configuration.GetName(typeof(Configs.CanRx)),
                    Configuration.GetName(typeof(Configs.CanTx)),
                    Configuration.GetName(typeof(Configs.Channel)),
                    Configuration.GetName(typeof(Configs.DefaultAddressTable)),
                    Configuration.GetName(typeof(Configs.Device)),
                    Configuration.GetName(typeof(Configs.Digital)),
                    Configuration.GetName(typeof(Configs.EngineTemperature)),
                    Configuration.GetName(typeof(Configs.EX)),
                    Configuration.GetName(typeof(Configs.FeatureAddressTable)),
                    Configuration.GetName(typeof(Configs.ROFlashAddressTable)),
                    Configuration.GetName(typeof(Configs.RWFlashAddressTable)),
                    Configuration.GetName(typeof(Configs.FramAddressTable)),
                    Configuration.GetName(typeof(Configs.GlobalTrim)),
                    Configuration.GetName(typeof(Configs.HVFlyback)),
                    Configuration.GetName(typeof(Configs.J1850)),
                    Configuration.GetName(typeof(Configs.LaunchControl)),
                    Configuration.GetName(typeof(Configs.Manufacturing)),
                    Configuration.GetName(typeof(Configs.MapSwitch)),
                    Configuration.GetName(typeof(Configs.MultiMap)),
                    Configuration.GetName(typeof(Configs.Network)),
                    Configuration.GetName(typeof(Configs.O2)),
                    Configuration.GetName(typeof(Configs.Pressure)),
                    Configuration.GetName(typeof(Configs.PulseWidthTuning)),
                    Configuration.GetName(typeof(Configs.QuickShift)),
                    Configuration.GetName(typeof(Configs.RevLimiter)),
                    Configuration.GetName(typeof(Configs.RevXtend)),
                    Configuration.GetName(typeof(Configs.SpeedGear)),
                    Configuration.GetName(typeof(Configs.SpeedLimiter)),
                    Configuration.GetName(typeof(Configs.StartFuel)),
                    Configuration.GetName(typeof(Configs.SystemBootInfo)),
                    Configuration.GetName(typeof(Configs.SystemInfo)),
                    Configuration.GetName(typeof(Configs.SystemVoltage)),
                    Configuration.GetName(typeof(Configs.Tps)),
                    Configuration.GetName(typeof(Configs.TrimPot)),
                    Configuration.GetName(typeof(Configs.VR)),
                    Configuration.GetName(typeof(Configs.Wideband)),
                });
            }
        }
    }
}
