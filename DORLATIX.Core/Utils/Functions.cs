using System;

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

        /// <summary>
        /// The index of the break point nearest to value, for ascending break points: -1 below the
        /// first (or for none, or NaN) and the array's length above the last. For 0, 5, 10 the
        /// value 6 gives 1 and 8 gives 2.
        /// </summary>
        public static int GetIndexOfValue(float[] values, float value)
        {
            if (values == null || values.Length == 0 || float.IsNaN(value) || value < values[0])
                return -1;
            if (value > values[values.Length - 1])
                return values.Length;
            int best = 0;
            for (int i = 1; i < values.Length; i++)
            {
                if (Math.Abs(values[i] - value) < Math.Abs(values[best] - value))
                    best = i;
            }
            return best;
        }
    }
}
