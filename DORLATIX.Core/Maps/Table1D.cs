/*
 * Holds a one-axis table as parallel arrays of break points and values, which Table2D exposes as
 * lookups. Values are read either by index or interpolated along the axis.
 */
using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A table with one axis: one value per break point.
    /// </summary>
    public class Table1D : Table
    {
        /// <summary>
        /// Both arrays start at the same length and filled with zeros.
        /// </summary>
        public Table1D(int length)
        {
            Axis = new Axis { Values = new float[length] };
            Values = new float[length];
        }

        public Axis Axis { get; set; }

        public float[] Values { get; set; }

        public float this[int index]
        {
            get { return Values[index]; }
            set { Values[index] = value; }
        }

        public override int AxisCount => 1;

        public override Axis GetAxis(int index)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException(nameof(index));
            return Axis;
        }

        /// <summary>The value at a point of the axis, interpolated linearly between break points.</summary>
        public float GetTableValueAtAxisValue(float axisValue)
        {
            // The fractional index picks break point i0 and weights toward i1. With i = 2.25,
            // Values[2] = 10 and Values[3] = 20, the result is 12.5. At the last point i1 is
            // clamped to i0, so that value is returned as is.
            double i = Axis.IndexOf(axisValue);
            int i0 = (int)i;
            int i1 = Math.Min(i0 + 1, Values.Length - 1);
            return (float)(Values[i0] + (Values[i1] - Values[i0]) * (i - i0));
        }

        public override object Clone()
        {
            // The axis and both arrays are copied; Source and the other references stay shared.
            var copy = (Table1D)MemberwiseClone();
            copy.Axis = new Axis { Channel = Axis.Channel, ChannelID = Axis.ChannelID, ValueUnit = Axis.ValueUnit, Values = (float[])Axis.Values.Clone() };
            copy.Values = (float[])Values.Clone();
            return copy;
        }
    }
}
