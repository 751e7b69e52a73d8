using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The gears a table applies to: bit g is gear g (bit 0 is the all-gears table).
    /// </summary>
    [Flags]
    public enum Gear
    {
    }
}
