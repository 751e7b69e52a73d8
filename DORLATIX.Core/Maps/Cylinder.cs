using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The cylinders (unit output channels) a table applies to: bit n is channel n.
    /// </summary>
    [Flags]
    public enum Cylinder
    {
    }
}
