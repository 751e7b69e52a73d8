using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// What a tune is exported for: one slot per unit kind (null when not exported) and the file kind.
    /// </summary>
    public class PVMExportData
    {
        public PVMExportDevice[] Devices = new PVMExportDevice[Enum.GetValues(typeof(PVMDeviceType)).Length];
        public PVMExportExtension TargetExtension;

        public static int deviceIndexOf(PVMDeviceType type)
        {
            return (int)type;
        }
    }
}
