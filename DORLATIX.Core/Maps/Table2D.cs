using System;
using DORLATIX.Channels.Units;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Maps
{
    /// <summary>
    /// One tune table: Values[x, y] over an X axis and an optional Y axis, with what the table is
    /// (Type, the unit's value Channel) and where it applies (map position, cylinders, gears).
    /// </summary>
    public class Table2D : Table
    {
        public Table2D()
        {
        }

        /// <summary>A table of zeros over these break points (x columns by y rows).</summary>
        public Table2D(float[] xAxis, float[] yAxis)
        {
            XAxis = new TableAxis { Values = xAxis };
            YAxis = new TableAxis { Values = yAxis };
            Values = new float[xAxis.Length, yAxis.Length];
        }

        public float this[int x, int y]
        {
            get { return Values[x, y]; }
            set { Values[x, y] = value; }
        }

        /// <summary>The number of values along one dimension: 0 for X, 1 for Y.</summary>
        public int GetLength(int dimension)
        {
            return Values.GetLength(dimension);
        }

        /// <summary>The unit's value code: how the values are stored (see PVMTable.GetChannelInfo).</summary>
        public byte Channel { get; set; }

        public MapPosition MapPosition { get; set; }

        public Cylinder Cylinders { get; set; }

        public Gear Gears { get; set; }

        public TableAxis XAxis { get; set; }

        /// <summary>Null for a table with one row of values.</summary>
        public TableAxis YAxis { get; set; }

        public float[,] Values { get; set; }

        /// <summary>The decimals the values are shown with.</summary>
        public int Precision { get; set; }

        /// <summary>The unit the values are in; null when they have none.</summary>
        public Unit ValuesUnit { get; set; }

        public override int AxisCount => YAxis == null ? 1 : 2;

        public override Axis GetAxis(int index)
        {
            if (index < 0 || index >= AxisCount)
                throw new ArgumentOutOfRangeException(nameof(index));
            return index == 0 ? (Axis)XAxis : YAxis;
        }

        /// <summary>Sets every value to 0.</summary>
        public void Clear()
        {
            if (Values != null)
                Array.Clear(Values, 0, Values.Length);
        }

        /// <summary>Sets every value to this one.</summary>
        public void Clear(float value)
        {
            if (Values == null)
                return;
            for (int x = 0; x < Values.GetLength(0); x++)
                for (int y = 0; y < Values.GetLength(1); y++)
                    Values[x, y] = value;
        }

        /// <summary>The value of the cell whose break points lie nearest to (x, y); NaN for a table without values.</summary>
        public double GetCellValueAtAxisValue(double x, double y)
        {
            if (Values == null || Values.Length == 0)
                return double.NaN;
            int ix = (int)Math.Round(XAxis.IndexOf(x));
            int iy = YAxis == null ? 0 : (int)Math.Round(YAxis.IndexOf(y));
            return Values[ix, iy];
        }

        /// <summary>The value at (x, y), interpolated linearly between break points along both axes.</summary>
        public double GetTableValueAtAxisValue(double x, double y)
        {
            double fx = XAxis.IndexOf(x), fy = YAxis == null ? 0 : YAxis.IndexOf(y);
            int x0 = (int)fx, y0 = (int)fy;
            int x1 = Math.Min(x0 + 1, Values.GetLength(0) - 1), y1 = Math.Min(y0 + 1, Values.GetLength(1) - 1);
            double low = Values[x0, y0] + (Values[x1, y0] - Values[x0, y0]) * (fx - x0);
            double high = Values[x0, y1] + (Values[x1, y1] - Values[x0, y1]) * (fx - x0);
            return low + (high - low) * (fy - y0);
        }

        public override object Clone()
        {
            var copy = (Table2D)MemberwiseClone();
            copy.XAxis = XAxis?.Clone();
            copy.YAxis = YAxis?.Clone();
            copy.Values = (float[,])Values?.Clone();
            return copy;
        }
    }
}
