using DORLATIX.Channels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    /// <summary>
    /// Provides a class for display range
    /// </summary>
    public class DisplayRange : ICloneable
    {
        /// <summary>
        /// Gets or sets the name for this range
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the minimum value
        /// </summary>
        public DimensionedQuantity Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum value
        /// </summary>
        public DimensionedQuantity Max { get; set; }

        /// <summary>
        /// Gets or sets the precision
        /// </summary>
        public int Precision { get; set; }

        /// <summary>
        /// Gets or sets the channel the range belongs to
        /// </summary>
        public ChannelID Channel { get; set; }

        /// <summary>
        /// Gets list of breakpoints defined on this range
        /// </summary>
        public List<Breakpoint> Breakpoints { get; private set; } = new List<Breakpoint>();

        /// <summary>
        /// A scale needs at least both end ticks, so lower values are raised to 2 rather than
        /// rejected.
        /// </summary>
        private int _Ticks = 2;

        /// <summary>
        /// Gets or sets the number of ticks
        /// </summary>
        public int Ticks
        {
            get
            {
                return _Ticks;
            }
            set
            {
                if (value < 2) value = 2;
                _Ticks = value;
            }
        }

        /// <summary>
        /// Gets or sets the reference value for the Danger (Red Tick)
        /// </summary>
        public DimensionedQuantity ReferenceValue { get; set; } = DimensionedQuantity.Empty;

        /// <summary>
        /// Initializes a display range
        /// </summary>
        /// <param name="name">Range name</param>
        /// <param name="min">The minimum value</param>
        /// <param name="max">The maximum value</param>
        /// <param name="precision">Precision to use</param>
        /// <param name="channel">Channel the range belongs to</param>
        public DisplayRange(string name, DimensionedQuantity min, DimensionedQuantity max, int precision = 0, ChannelID channel = null)
        {
            Name = name;
            Min = min;
            Max = max;
            Precision = precision;
            Channel = channel;
        }

        /// <summary>
        /// An empty range: no name, 2 ticks and empty values.
        /// </summary>
        public DisplayRange()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"></param>
        public DisplayRange(DisplayRange other)
        {
            // A null source gives a range with default values: no name, 2 ticks and an empty
            // reference value.
            if (other != null)
            {
                Name = other.Name;
                Min = other.Min;
                Max = other.Max;
                Channel = other.Channel == null ? null : new ChannelID(other.Channel);
                Precision = other.Precision;
                Ticks = other.Ticks;
                ReferenceValue = other.ReferenceValue;
                // Breakpoints gets its own list, but its entries are added as they are, not
                // cloned.
                Breakpoints.AddRange(other.Breakpoints);
            }
        }

        public virtual object Clone()
        {
            return new DisplayRange(this);
        }

        /// <summary>
        /// Finds the tick divisions needed for a scale range using a given number of ticks and precision.
        /// If fails, uses an incremental approach
        /// </summary>
        /// <param name="min">Scale minimum</param>
        /// <param name="max">Scale maximum</param>
        /// <param name="info">Information about precision constraints and ticks count constraints</param>
        /// <returns>Divisions for a range, the precision to used for min and max scale values</returns>
        public static (int divisions, int precision, double preferredMin, double preferredMax) FindDivisions(double min, double max, AutoDivisionsInfo info)
        {
            return FindDivisions(min, max, info.MinPrecision, info.MaxPrecision, info.MinTicks, info.MaxTicks);
        }

        /// <summary>
        /// Finds the tick divisions needed for a scale range using a given number of ticks and precision.
        /// If fails, uses an incremental approach
        /// </summary>
        /// <param name="min">Scale minimum</param>
        /// <param name="max">Scale maximum</param>
        /// <param name="minPrecision">Minimum precision for scale values</param>
        /// <param name="maxPrecision">Maximum precision for scale values</param>
        /// <param name="minTicks">Minimum ticks</param>
        /// <param name="maxTicks">Maximum ticks</param>
        /// <returns>Divisions for a range, the precision to used for min and max scale values</returns>
        public static (int divisions, int precision, double preferredMin, double preferredMax) FindDivisions(
            double min, double max, int minPrecision, int maxPrecision, int minTicks, int maxTicks)
        {
            List<double> preferredStepSizes = new List<double>() {
                0.1, 0.2, 0.25, 0.5,
                1, 2, 2.5, 5,
                10, 20, 25, 50,
                100, 200, 250, 500,
                1000, 2000, 2500, 5000
            };

            // This loop has no end condition and exits only through the return below. Each pass
            // after the first retries with min and max rounded to one digit fewer.
            for (int precision = maxPrecision; ; precision--)
            {
                List<(int ticks, int precision, double range)> solutions = new List<(int ticks, int precision, double range)>(10);
                // Math.Round accepts only 0 to 15 digits, so minPrecision and maxPrecision must
                // stay in that range. The first p that yields any candidate stops the search.
                for (int p = minPrecision; p <= maxPrecision; p++)
                {
                    for (int t = minTicks; t <= maxTicks; t++)
                    {
                        double span = max - min;
                        // For 0 to 100, t = 5 gives a step of 100 / 4 = 25. A tick count of 1
                        // divides by zero and never yields a candidate.
                        var step = span / (t - 1);
                        double rounded = Math.Round(step, p);
                        // A step is kept only if rounding it to p digits leaves it unchanged. For
                        // 0 to 100 at p = 0, that gives steps of 50, 25, 20 and 10 (t = 3, 5, 6,
                        // 11), while t = 7 (16.67) is dropped. A zero span gives 0/0 and never
                        // matches.
                        if (Math.Abs(rounded / step) == 1)
                        {
                            solutions.Add((t, p, rounded));
                        }
                    }
                    if (solutions.Count > 0)
                        break;
                }

                // Candidates are ranked by fewest digits, then multiple of ten, then multiple of
                // five, then smallest step, and only steps on the preferred list count. A default
                // tuple with 0 divisions means none fit.
                var solution = solutions
                    .OrderBy(p => p.precision)
                    .ThenByDescending(p => IsMultipleOfTen(p.range))
                    .ThenByDescending(p => IsMultipleOfFive(p.range))
                    .ThenBy(p => p.range).FirstOrDefault(p => preferredStepSizes.Contains(p.range));

                // If no preferred step fits, the best candidate of any size is taken, but only
                // while precision is not negative.
                if (solution.Item1 == 0 && precision >= 0)
                {
                    solution = solutions.OrderBy(p => p.precision)
                                      .ThenByDescending(p => IsMultipleOfTen(p.range))
                                      .ThenByDescending(p => IsMultipleOfFive(p.range))
                                      .ThenBy(p => p.range).FirstOrDefault();
                }

                if (solution.Item1 != 0 || precision < 0)
                {
                    // The returned precision is the digits of the chosen step. Min and max come
                    // back as rounded by earlier passes.
                    return (solution.Item1, solution.Item2, min, max);
                }
                // Precision is at least 0 here, because negative passes return above, and
                // Math.Round rejects negative digit counts.
                min = Math.Round(min, precision);
                max = Math.Round(max, precision);
            }
        }

        /// <summary>
        /// This checks value against 10, 100, 1000, … and 0.1, 0.01, …. It is used only as a sort
        /// key, so it changes which candidate wins, not which are found.
        /// </summary>
        private static bool IsMultipleOfTen(double value)
        {
            bool foundMult = false;
            for (double m = 10, m2 = 0.1; m < 1E+55 && m2 > 1E-47; m *= 10, m2 /= 10)
            {
                if (value % m == 0)
                {
                    foundMult = true;
                    break;
                }
                else
                {
                    if (value % m2 == 0)
                    {
                        foundMult = true;
                        break;
                    }
                }
            }
            return foundMult;
        }

        /// <summary>
        /// This checks value against 10, 15, 100, 150, … and 1, 1.5, 0.1, 0.15, …. Like the check
        /// above, it only affects ranking.
        /// </summary>
        private static bool IsMultipleOfFive(double value)
        {
            bool foundMult = false;
            for (double m = 10, m2 = 1; m < 1E+55 && m2 > 1E-47; m *= 10, m2 /= 10)
            {
                if (value % m == 0 || value % (m + m / 2) == 0)
                {
                    foundMult = true;
                    break;
                }
                else
                {
                    if (value % m2 == 0 || value % (m2 + m2 / 2) == 0)
                    {
                        foundMult = true;
                        break;
                    }
                }
            }
            return foundMult;
        }
    }

    /// <summary>
    /// These are the limits passed to FindDivisions: the digits range for the step and the tick
    /// count range.
    /// </summary>
    public struct AutoDivisionsInfo
    {
        public int MinPrecision { get; }
        public int MaxPrecision { get; }
        public int MinTicks { get; }
        public int MaxTicks { get; }
        public AutoDivisionsInfo(int minPrecision, int maxPrecision, int minTicks, int maxTicks)
        {
            MinPrecision = minPrecision;
            MaxPrecision = maxPrecision;
            MinTicks = minTicks;
            MaxTicks = maxTicks;
        }
    }
}
