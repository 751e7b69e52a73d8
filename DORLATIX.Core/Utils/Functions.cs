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

        /// <summary>
        /// The smoothed value of one point: the mean of the real values (not NaN, infinite or
        /// double.MaxValue) from smoothing points before to smoothing points after it. Level 0 (or
        /// a point that is not real) gives the point's own value. The times are those of the values.
        /// </summary>
        public static double GetSmoothedPoint(double[] values, DateTime[] times, int index, int smoothing)
        {
            if (smoothing <= 0 || !IsReal(values[index]))
                return values[index];
            double sum = 0;
            int count = 0;
            for (int i = Math.Max(0, index - smoothing); i <= Math.Min(values.Length - 1, index + smoothing); i++)
            {
                if (IsReal(values[i]))
                {
                    sum += values[i];
                    count++;
                }
            }
            return sum / count;
        }

        /// <summary>
        /// The older smoothing: each real point becomes the mean of itself and the real points of
        /// the 2 * smoothing before it (a trailing window, so peaks lag slightly). Level 0 copies.
        /// </summary>
        public static double[] SmoothDataFT(double[] values, DateTime[] times, int smoothing)
        {
            double[] result = new double[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                result[index] = values[index];
                if (smoothing <= 0 || !IsReal(values[index]))
                    continue;
                double sum = 0;
                int count = 0;
                for (int i = Math.Max(0, index - 2 * smoothing); i <= index; i++)
                {
                    if (IsReal(values[i]))
                    {
                        sum += values[i];
                        count++;
                    }
                }
                result[index] = sum / count;
            }
            return result;
        }

        private static bool IsReal(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && value != double.MaxValue;
        }
    }
}
