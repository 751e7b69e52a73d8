using System;

using DORLATIX.Design.Delegates;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.WB2;
using DORLATIX.Devices.WB2.Configs;

namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// A portal for all things WB2 related.
    /// </summary>
    public static class WB2Portal
    {
        /// <summary>
        /// Get the ID of the connected WB2 device.
        /// </summary>
        /// <returns>A device ID.</returns>
        public static DeviceID GetConnectedDeviceID()
        {
            // Only the first connected WB2 is returned, even if several are connected.
            foreach (DeviceID deviceId in DeviceService.GetConnected())
            {
                if (deviceId.Type == (uint)DeviceType.WB2)
                {
                    return deviceId;
                }
            }

            // When no WB2 is connected the default id is returned, so callers must treat that
            // value as "none".
            return default(DeviceID);
        }

        /// <summary>
        /// Get the current WB2 data file.
        /// </summary>
        /// <returns>WB2 data file.</returns>
        public static DataFile GetDataFile()
        {
            // With no WB2 connected, the default id gives a lookup that fails the cast, and null
            // is returned.
            WB2Device wb2 = DeviceService.GetDevice(GetConnectedDeviceID()) as WB2Device;

            if (wb2 != null)
            {
                return wb2.ReadDataFile();
            }

            return null;
        }

        /// <summary>
        /// Send an updated WB2 data file.
        /// </summary>
        /// <param name="dataFile">Data file to send.</param>
        /// <param name="progressDelegate">Method to use to update progress.</param>
        public static void SendDataFile(DataFile dataFile, ProgressDelegate progressDelegate)
        {
            (DeviceService.GetDevice(GetConnectedDeviceID()) as WB2Device).WriteDataFile(dataFile, progressDelegate);
        }

        /// <summary>
        /// Get the lambda config from a given WB2 data file.
        /// </summary>
        /// <param name="wb2DataFile">The WB2 data file.</param>
        public static LambdaConfig GetLambdaConfig(DataFile wb2DataFile)
        {
            // The lambda section is found by this exact configuration name; the result is null if
            // it is missing or of another type.
            return wb2DataFile.GetConfigurationByName("Lambda Configuration") as LambdaConfig;
        }
    }
}
