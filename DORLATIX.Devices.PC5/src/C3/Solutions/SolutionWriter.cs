/*
 * Writes a solution back to the devices that contribute to a C3 device. The first contributor is
 * taken as the PC5 device, and a scan of all contributors picks the sfm and ignition devices by
 * type code. Each device found has the solution's configurations deassembled against its own data
 * file plus the PC5 file, then written through its data-file provider, PC5 first. Finally every
 * contributor whose provider also handles maps receives the solution's maps.
 */
using System;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Maps;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.Solutions;
using DORLATIX.Design.Delegates;

namespace DORLATIX.Devices.PC5.C3.Solutions
{
    public static class SolutionWriter
    {
        public static void WriteSolution(C3Device device, Solution solution)
        {
            // Index 0 is assumed to be the PC5 device, so the contributor list must be non-empty
            // and ordered with PC5 first.
            BaseDevice pc5Device = (BaseDevice)DeviceService.GetDevice(device.contributers[0]);
            DataFile pc5File = DeviceService.getDataFile(device.contributers[0]);
            BaseDevice sfmDevice = null;
            DataFile sfmFile = null;
            BaseDevice igDevice = null;
            DataFile igFile = null;

            // find our contributers
            foreach (DeviceID contrib in device.contributers)
            {
                // If more than one contributor matches the same pair of codes, the last one in the
                // list is used.
                if (contrib.Type == 2 || contrib.Type == 807)
                {
                    sfmFile = DeviceService.getDataFile(contrib);
                    sfmDevice = (BaseDevice)DeviceService.GetDevice(contrib);
                }
                else if (contrib.Type == 3 || contrib.Type == 808)
                {
                    igFile = DeviceService.getDataFile(contrib);
                    igDevice = (BaseDevice)DeviceService.GetDevice(contrib);
                }
            }
            IDataFileProvider pc5Provider = DeviceService.getAssociatedProvider(pc5Device) as IDataFileProvider;
            // The PC5 file is passed as both the device's own file and the reference file. The sfm
            // and ignition writes below pass it as the reference too.
            pc5Provider.WriteDataFile(pc5Device, pc5Device.DeassembleUserConfigs(solution.Configurations, pc5File, pc5File), null);

            // The sfm and ignition writes are skipped when no contributor matched their type
            // codes.
            if (sfmDevice != null && sfmFile != null)
            {
                IDataFileProvider sfmProvider = DeviceService.getAssociatedProvider(sfmDevice) as IDataFileProvider;
                sfmProvider.WriteDataFile(sfmDevice, sfmDevice.DeassembleUserConfigs(solution.Configurations, sfmFile, pc5File), null);
            }

            if (igDevice != null && igFile != null)
            {
                IDataFileProvider igProvider = DeviceService.getAssociatedProvider(igDevice) as IDataFileProvider;
                igProvider.WriteDataFile(igDevice, igDevice.DeassembleUserConfigs(solution.Configurations, igFile, pc5File), null);
            }


            //finally the maps
            foreach (DeviceID id in device.contributers)
            {
                // Every contributor, the PC5 device included, receives the maps if its provider
                // implements IMapProvider. The rest are skipped.
                IDeviceProvider prov = DeviceService.getAssociatedProvider(DeviceService.GetDevice(id));
                if (prov is IMapProvider)
                {
                    (prov as IMapProvider).WriteMap(DeviceService.GetDevice(id), solution.Maps);
                }
            }
        }
    }
}
