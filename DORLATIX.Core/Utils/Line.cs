using System;
using System.Drawing;

namespace DORLATIX.Utils
{
    /// <summary>Plane geometry on screen points (y grows downwards).</summary>
    public static class Line
    {
        public static float FindDistance(PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>Angles in degrees, clockwise on screen from the positive x axis (90 points down).</summary>
        public static class Degrees
        {
            /// <summary>The point at a distance from the start along the angle; a negative distance goes the opposite way.</summary>
            public static PointF FindPointAtAngle(PointF start, float angle, float distance)
            {
                double radians = angle * Math.PI / 180.0;
                return new PointF(start.X + (float)(Math.Cos(radians) * distance), start.Y + (float)(Math.Sin(radians) * distance));
            }

            /// <summary>The angle of the line from start to end, from -180 to 180 (-90: straight up).</summary>
            public static float FindAngleOfLine(PointF start, PointF end)
            {
                return (float)(Math.Atan2(end.Y - start.Y, end.X - start.X) * 180.0 / Math.PI);
            }
        }
    }
}
