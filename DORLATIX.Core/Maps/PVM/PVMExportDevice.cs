namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// One unit a tune is exported for, with what it has fitted.
    /// </summary>
    public class PVMExportDevice
    {
        public PVMDeviceType Type;
        public PVMWidebandInfo WidebandInformation = new PVMWidebandInfo();
        public PVMSystemInfo SystemInformation = new PVMSystemInfo();
        public int MapType;
    }
}
