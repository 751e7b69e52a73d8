using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The cylinders (unit output channels) a table applies to: bit n is channel n.
    /// </summary>
    [Flags]
    public enum Cylinder
    {
        Cylinder1 = 1 << 0, Cylinder2 = 1 << 1, Cylinder3 = 1 << 2, Cylinder4 = 1 << 3,
        Cylinder5 = 1 << 4, Cylinder6 = 1 << 5, Cylinder7 = 1 << 6, Cylinder8 = 1 << 7,
    }
}
