namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Marker triangles: the tip sits on the point and, at rotation 0, points up with the body
    /// below it; the rotation (degrees) turns it clockwise about the tip. Size is both the base
    /// width and the height.
    /// </summary>
    internal static class Triangle
    {
        public static void FillTriangle(Graphics g, Brush brush, Point tip, float size, float rotation)
        {
            g.FillPolygon(brush, Corners(tip, size, rotation));
        }

        public static void DrawTriangle(Graphics g, Pen pen, Point tip, float size, float rotation)
        {
            g.DrawPolygon(pen, Corners(tip, size, rotation));
        }

        private static PointF[] Corners(Point tip, float size, float rotation)
        {
            double radians = rotation * Math.PI / 180.0;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            PointF Turn(float x, float y) => new PointF(tip.X + x * cos - y * sin, tip.Y + x * sin + y * cos);
            return new[] { Turn(0, 0), Turn(size / 2, size), Turn(-size / 2, size) };
        }
    }
}
