/*
 * Abstract plugin base exposing PC5 network channels keyed by PC5NetChannelID through
 * AutoChannelProvider. Its overrides pass the base class's name, category and description strings
 * through Localize.
 */
using System;
using DORLATIX.Channels;
using DORLATIX.Design;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    [PluginNameAttribute("Power Commander 5 Network", "PC5")]
    [PluginCompanyAttribute("Contoso Performance Ltd")]
    [PluginDescription("Provides the support of live data from the PC5 Network")]
    public abstract class PC5NetChannelProvider : AutoChannelProvider<PC5NetChannelID>
    {
        #region public overridden members

        public override string GetName(ChannelAttribute attribute)
        {
            string retVal = base.GetName(attribute);
            // Only channels whose visibility is not Visible get a localized name; visible ones
            // return the base text unchanged.
            if (attribute.Visibility != ChannelVisibility.Visible)
            {
                return retVal.Localize(true);
            }
            return retVal;
        }

        public override string GetCategory(ChannelAttribute attribute)
        {
            string retVal = base.GetCategory(attribute);
            // Category follows the same visibility rule as GetName.
            if (attribute.Visibility != ChannelVisibility.Visible)
            {
                return retVal.Localize(true);
            }
            return retVal;
        }

        public override string GetDescription(Type pluginType)
        {
            // Unlike name and category, the description is localized regardless of visibility.
            return base.GetDescription(pluginType).Localize(true);
        }

        #endregion public overridden members

        #region constructors

        ///<summary> 
        /// Initialize a new instance of PC5NetChannelProvider
        ///</summary>
        ///<param name="id">The source type id composed of the pc source type and the ecu id</param>
        public PC5NetChannelProvider(SourceTypeID id)
            : base(id)
        {
        }

        #endregion constructors
    }
}
