using System;
using System.Drawing;

namespace DORLATIX.Controls.Grids
{
    /// <summary>A free point drawn over the cells at (X, Y) in axis values, in PointColor; Time is when it was sampled.</summary>
    public class GridPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Color PointColor { get; set; }

        public DateTime Time { get; set; }
    }
}
