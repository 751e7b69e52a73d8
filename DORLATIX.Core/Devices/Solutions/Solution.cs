using System.Collections.Generic;
using DORLATIX.Devices.Configs;
using DORLATIX.Maps;
using DORLATIX.Maps.Importers;

namespace DORLATIX.Devices.Solutions
{
    /// <summary>
    /// A device's tune as read from it: the device it came from, its maps and its user settings.
    /// </summary>
    public class Solution
    {
        public Solution(DeviceID deviceID)
        {
            DeviceID = deviceID;
        }

        /// <summary>An empty solution of no particular device.</summary>
        public Solution()
        {
        }

        public DeviceID DeviceID { get; }

        public string DeviceName { get; set; }

        public MapCollection Maps { get; set; }

        public List<IUserConfiguration> Configurations { get; set; } = new List<IUserConfiguration>();

        /// <summary>What the tune's vehicle has (cylinders, gears, extra modules).</summary>
        public VehicleInformation VehicleInfo { get; set; }
    }
}
