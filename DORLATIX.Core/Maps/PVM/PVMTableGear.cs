namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The gear a stored table applies to (a table header's id): 0 for all gears, else the gear.
    /// </summary>
    public enum PVMTableGear
    {
    }
}
