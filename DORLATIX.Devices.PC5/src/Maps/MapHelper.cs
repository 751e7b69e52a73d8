/*
 * Fills PVM export and wideband structures from a device's configuration data file.
 * PopulateExportData builds one export device from the file's Wideband, SystemInfo and
 * Manufacturing configurations. It picks the CMDM or PVM extension from the device type and stores
 * the device in the slot that deviceIndexOf gives for that type.
 */
using System;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Devices.PC5.Maps
{
	public static partial class MapHelper
	{
		/// <summary>
		/// A null wideband leaves info untouched; otherwise the channel count and both modules'
		/// cylinder flags are copied, so info.Modules needs at least two entries.
		/// </summary>
		public static void PopulateWidebandInfo(Wideband wideband, PVMWidebandInfo info)
		{
			if (wideband != null)
			{
				info.NumberOfModules = wideband.NumberOfChannels;
				info.Modules[0].CylinderFlags = wideband.Wideband1.Cylinders.Value;
				info.Modules[1].CylinderFlags = wideband.Wideband2.Cylinders.Value;
			}
		}

		public static PVMExportData PopulateExportData(DataFile dataFile, PVMDeviceType deviceType)
		{
			PVMExportData exportData = new PVMExportData();
			
			PVMExportDevice device = new PVMExportDevice();
			device.Type = deviceType;
			
			// Wideband
			PopulateWidebandInfo(dataFile.GetConfigurationByType(typeof(Wideband)) as Wideband, device.WidebandInformation);
			
			// System Information
			PopulateSystemInfo(dataFile.GetConfigurationByType(typeof(SystemInfo)) as SystemInfo, device.SystemInformation);

			device.MapType = (dataFile.GetConfigurationByType(typeof(Manufacturing)) as Manufacturing).MapType;

			if (deviceType == PVMDeviceType.CMDM)
				exportData.TargetExtension = PVMExportExtension.CMDM;
			else
				exportData.TargetExtension = PVMExportExtension.PVM;

			exportData.Devices[PVMExportData.deviceIndexOf(deviceType)] = device;
			
			return exportData;
		}
	}
}
