using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Devices.PC5.Maps
{
	public static partial class MapHelper
	{
		/// <summary>
		/// Copies the unit's channel, cylinder and gear counts into the map's system info; a null
		/// system info leaves it untouched.
		/// </summary>
		public static void PopulateSystemInfo(SystemInfo systemInfo, PVMSystemInfo info)
		{
			if (systemInfo != null)
			{
				info.NumberOfChannels = systemInfo.NumChannels;
				info.NumberOfCylinders = systemInfo.NumCylinders;
				info.NumberOfGears = systemInfo.NumGears;
			}
		}
	}
}
