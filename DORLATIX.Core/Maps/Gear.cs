using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The gears a table applies to: bit g is gear g (bit 0 is the all-gears table).
    /// </summary>
    [Flags]
    public enum Gear
    {
        AllGears = 1 << 0, Gear1 = 1 << 1, Gear2 = 1 << 2, Gear3 = 1 << 3, Gear4 = 1 << 4, Gear5 = 1 << 5, Gear6 = 1 << 6,
    }
}
