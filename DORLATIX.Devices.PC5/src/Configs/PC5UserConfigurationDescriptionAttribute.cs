using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The description of a PC5 user settings page or of one of its values, as the editor shows it.
	/// </summary>
	public sealed class PC5UserConfigurationDescriptionAttribute : DescriptionAttribute
	{
		public PC5UserConfigurationDescriptionAttribute(string description)
			: base(description)
		{
		}
	}
}
