using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A table axis: its break points, what they are in (Channel, ValueUnit) and the live channel
    /// that gives the current position on it.
    /// </summary>
    public class Axis
    {
        public AxisChannel Channel { get; set; }

        public ChannelID ChannelID { get; set; }

        /// <summary>The unit the break points are in; null when they have none.</summary>
        public Unit ValueUnit { get; set; }

        public float[] Values { get; set; } = new float[0];

        public int Length => Values.Length;

        /// <summary>The number of break points (as Length).</summary>
        public int Count => Values.Length;

        public float this[int index]
        {
            get { return Values[index]; }
            set { Values[index] = value; }
        }

        /// <summary>
        /// Where value lies on the axis as a fractional index, clamped to the ends: for break points
        /// 0, 10, 20, the value 15 gives 1.5.
        /// </summary>
        internal double IndexOf(double value)
        {
            if (Length < 2 || value <= Values[0])
                return 0;
            for (int i = 1; i < Length; i++)
            {
                if (value <= Values[i])
                    return i - 1 + (value - Values[i - 1]) / (Values[i] - Values[i - 1]);
            }
            return Length - 1;
        }
    }
}
