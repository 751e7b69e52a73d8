/*
 * Base for the device channel providers. Names, categories and plugin descriptions come from
 * AutoChannelProvider and are localized, except that names and categories of channels marked
 * InternalOnly are returned untranslated.
 */
using DORLATIX.Channels;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.Channels
{
    public abstract class BaseChannelProvider : AutoChannelProvider<DeviceChannelID>
    {
        public BaseChannelProvider(SourceTypeID id) : base(id)
        { }

        /// <summary>
        /// GetName and GetCategory apply the same visibility rule, so a channel's name and category
        /// are always either both localized or both untranslated.
        /// </summary>
        public override string GetName(ChannelAttribute attribute)
        {
            var name = base.GetName(attribute);
            if (attribute.Visibility != ChannelVisibility.InternalOnly)
                return name.Localize();

            return name;
        }

        public override string GetCategory(ChannelAttribute attribute)
        {
            var category = base.GetCategory(attribute);
            if (attribute.Visibility != ChannelVisibility.InternalOnly)
                return category.Localize();

            return category;
        }

        public override string GetDescription(System.Type pluginType)
        {
            return base.GetDescription(pluginType).Localize();
        }
    }
}
