namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The wideband modules a map was made for: how many, and the cylinders each one reads.
    /// </summary>
    public class PVMWidebandInfo
    {
        public byte NumberOfModules;
        public PVMWidebandModule[] Modules = { new PVMWidebandModule(), new PVMWidebandModule() };
    }
}
