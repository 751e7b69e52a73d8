namespace DORLATIX.Maps
{
    /// <summary>Gear sets.</summary>
    public static class Gears
    {
        /// <summary>Gears 1 to count (bits 1 to count; bit 0 is the all-gears table).</summary>
        public static Gear setAllGears(int count)
        {
            return (Gear)(((1 << count) - 1) << 1);
        }
    }
}
