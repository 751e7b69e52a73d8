namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// One wideband module of PVMWidebandInfo: the cylinders it reads, one bit each.
    /// </summary>
    public class PVMWidebandModule
    {
        public byte CylinderFlags;
    }
}
