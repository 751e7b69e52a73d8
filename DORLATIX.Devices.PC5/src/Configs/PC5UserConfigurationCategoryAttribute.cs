using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The category of a PC5 user settings page or of one of its values, as the editor shows it.
	/// </summary>
	public sealed class PC5UserConfigurationCategoryAttribute : CategoryAttribute
	{
		public PC5UserConfigurationCategoryAttribute(string category)
			: base(category)
		{
		}
	}
}
