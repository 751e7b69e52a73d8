using DORLATIX.Channels;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.C3
{
	/// <summary>
	/// Represents the base class for a provider for all known channels that come
	/// from the C3DeviceDFC5 device.
	/// </summary>
	public abstract class C3DeviceDFC5FamilyChannelProvider : AutoChannelProvider<C3DeviceDFC5ChannelID>
	{
		public C3DeviceDFC5FamilyChannelProvider(SourceTypeID id) : base(id) {}

		/// <summary>
		/// Names of TABLE_ll channels are returned as they are. All other names pass through
		/// Localize.
		/// </summary>
		public override string GetName(ChannelAttribute attribute)
		{
			string name = base.GetName(attribute);
			return attribute.Visibility == ChannelVisibility.TABLE_ll ? name : name.Localize(true);
		}

		/// <summary>
		/// Categories follow the same rule as names: TABLE_ll channels keep the raw text, and all
		/// others are localized.
		/// </summary>
		public override string GetCategory(ChannelAttribute attribute)
		{
			string category = base.GetCategory(attribute);
			return attribute.Visibility == ChannelVisibility.TABLE_ll ? category : category.Localize(true);
		}

		/// <summary>
		/// The description is always localized, whatever the channel visibility.
		/// </summary>
		public override string GetDescription(System.Type pluginType)
		{
			return base.GetDescription(pluginType).Localize(true);
		}
	}
}
