using DORLATIX.Devices.Configs.Design;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// The group a PC5 user settings page is listed under, e.g. "ConfigureInputs".
	/// </summary>
	public sealed class PC5UserConfigurationDisplayPathAttribute : ConfigurationDisplayPathAttribute
	{
		public PC5UserConfigurationDisplayPathAttribute(string path)
			: base(path)
		{
		}
	}
}
