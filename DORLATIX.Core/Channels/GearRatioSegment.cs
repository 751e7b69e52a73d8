using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Channels
{
    /// <summary>
    /// A stretch of a run's gear-ratio channel where the ratio stays within a band (one gear):
    /// its samples and times, their range and average, and the ID the segment (or the gear it
    /// was merged with) carries.
    /// </summary>
    public class GearRatioSegment
    {
        public int ID;
        public double minSV;
        public double maxSV;
        public double avgValue;
        /// <summary>Set once the segment has been merged with another of about the same ratio.</summary>
        public bool aggregate;
        public List<double> samples = new List<double>();
        public List<DateTime> times = new List<DateTime>();
        /// <summary>The time bounds start at the opposite extremes, so the first sample sets both.</summary>
        public DateTime minDateTime = DateTime.MaxValue;
        public DateTime maxDateTime = DateTime.MinValue;

        public TimeSpan TotalSegmentTime()
        {
            return maxDateTime > minDateTime ? maxDateTime - minDateTime : TimeSpan.Zero;
        }

        public void CalcAve()
        {
            avgValue = samples.Count > 0 ? samples.Average() : 0;
        }
    }
}
