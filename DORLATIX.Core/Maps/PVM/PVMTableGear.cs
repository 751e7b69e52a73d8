using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The gears a stored table applies to (a table header's id), as PC5DefinitionAdapter reads
    /// it: bit n is gear n+1; a table for all gears has the bits of all the unit's gears.
    /// </summary>
    [Flags]
    public enum PVMTableGear
    {
    }
}
