namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The map file kind an export is for.
    /// </summary>
    public enum PVMExportExtension
    {
        PVM,
        CMDM,
    }
}
