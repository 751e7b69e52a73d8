/*
 * Reads a solution's user configurations by passing the PC5, sfm and ignition data files straight
 * to UserConfigAssembler.AssembleFromDataFile, with no further processing.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs.UserConfigs;
using System.Collections.Generic;

namespace DORLATIX.Devices.PC5.C3.Solutions
{
    public static class SolutionReader
    {
        public static List<IUserConfiguration> getPC5UserConfigs(DataFile pc5DataFile, DataFile sfmDataFile, DataFile ignDataFile)
        {
            return UserConfigAssembler.AssembleFromDataFile(pc5DataFile, sfmDataFile, ignDataFile);
        }
    }
}
