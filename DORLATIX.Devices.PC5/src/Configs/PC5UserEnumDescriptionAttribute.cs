using System.ComponentModel;

namespace DORLATIX.Devices.PC5.Configs
{
	/// <summary>
	/// How a PC5 settings choice (an enum value) is shown to the user.
	/// </summary>
	public sealed class PC5UserEnumDescriptionAttribute : DescriptionAttribute
	{
		public PC5UserEnumDescriptionAttribute(string description)
			: base(description)
		{
		}
	}
}
