namespace DORLATIX.Utils
{
    /// <summary>
    /// Small numeric helpers.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Linear interpolation of y at x between the points (x1, y1) and (x2, y2); e.g. (10, 100)
        /// and (20, 200) give 150 at x = 15.
        /// </summary>
        public static double Interpolate(double x1, double y1, double x, double x2, double y2)
        {
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }
    }
}
