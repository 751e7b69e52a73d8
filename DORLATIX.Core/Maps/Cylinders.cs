using System.Collections.Generic;

namespace DORLATIX.Maps
{
    /// <summary>
    /// Cylinder sets: all of an engine's cylinders, and a set split into its single cylinders.
    /// </summary>
    public static class Cylinders
    {
        /// <summary>Cylinders 1 to count.</summary>
        public static Cylinder setAllCylinders(int count)
        {
            return (Cylinder)((1 << count) - 1);
        }

        /// <summary>Each cylinder of the set on its own, lowest first.</summary>
        public static IEnumerable<Cylinder> Individual(this Cylinder cylinders)
        {
            for (int bit = 0; bit < 32; bit++)
            {
                if (((int)cylinders & (1 << bit)) != 0)
                    yield return (Cylinder)(1 << bit);
            }
        }
    }
}
