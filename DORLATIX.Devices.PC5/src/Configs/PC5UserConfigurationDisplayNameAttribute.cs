using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The displayName of a PC5 user settings page or of one of its values, as the editor shows it.
	/// </summary>
	public sealed class PC5UserConfigurationDisplayNameAttribute : DisplayNameAttribute
	{
		public PC5UserConfigurationDisplayNameAttribute(string displayName)
			: base(displayName)
		{
		}
	}
}
