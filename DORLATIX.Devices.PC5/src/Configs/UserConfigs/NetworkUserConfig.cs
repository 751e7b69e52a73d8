using System;
using System.ComponentModel;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    /// <summary>
    /// Shows which modules the "Network" section lists beside the PC5. The modules are what is
    /// fitted, so nothing is written back.
    /// </summary>
    [PC5UserConfigurationDisplayName("Network")]
    [PC5UserConfigurationDisplayPath("ConfigureInputs")]
    public sealed class NetworkUserConfig : UserConfiguration
    {
        [PC5UserConfigurationCategory("Modules")]
        [PC5UserConfigurationDisplayName("Secondary Fuel Module")]
        [PC5UserConfigurationDescription("Whether a secondary fuel module is on the network")]
        [ReadOnly(true)]
        public bool SFMPresent { get; private set; }

        [PC5UserConfigurationCategory("Modules")]
        [PC5UserConfigurationDisplayName("Ignition Module")]
        [PC5UserConfigurationDescription("Whether an ignition module is on the network")]
        [ReadOnly(true)]
        public bool IM5Present { get; private set; }

        /// <summary>
        /// A file without a "Network" section lists no modules.
        /// </summary>
        public override void DataFileToUserConfig(DataFile dataFile)
        {
            var devices = Network.getDevicesAsArray(dataFile.GetConfigurationByName("Network") as Network) ?? new NetworkDeviceId[0];
            SFMPresent = Array.IndexOf(devices, NetworkDeviceId.SFM) >= 0;
            IM5Present = Array.IndexOf(devices, NetworkDeviceId.Ignition) >= 0;
        }

        public override void UserConfigToDataFile(DataFile dataFile)
        {
        }

        public override USER_CFG_TYPE GetConfigType()
        {
            return USER_CFG_TYPE.CONFIG_INPUTS;
        }
    }
}
