using System;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Maps
{
    /// <summary>
    /// One tune table: Values[x, y] over an X axis and an optional Y axis, with what the table is
    /// (Type, the unit's value Channel) and where it applies (map position, cylinders, gears).
    /// </summary>
    public class Table2D : ICloneable
    {
        public TableType Type { get; set; }

        /// <summary>The unit's value code: how the values are stored (see PVMTable.GetChannelInfo).</summary>
        public byte Channel { get; set; }

        public MapPosition MapPosition { get; set; }

        public Cylinder Cylinders { get; set; }

        public Gear Gears { get; set; }

        public TableAxis XAxis { get; set; }

        /// <summary>Null for a table with one row of values.</summary>
        public TableAxis YAxis { get; set; }

        public float[,] Values { get; set; }

        public object Clone()
        {
            var copy = (Table2D)MemberwiseClone();
            copy.XAxis = XAxis?.Clone();
            copy.YAxis = YAxis?.Clone();
            copy.Values = (float[,])Values?.Clone();
            return copy;
        }
    }
}
