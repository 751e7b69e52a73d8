namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System.Drawing;

    internal static class TextExtensions
    {
        /// <summary>
        /// Draws text centred on the point at the angle (degrees, clockwise from the positive x
        /// axis) on a circle about (centerX, centerY), turned to run along the circle.
        /// </summary>
        public static void DrawRoundText(this Graphics g, Brush brush, string text, Font font, float centerX, float centerY, float radius, float angle)
        {
            PointF at = DORLATIX.Utils.Line.Degrees.FindPointAtAngle(new PointF(centerX, centerY), angle, radius);
            var state = g.Save();
            g.TranslateTransform(at.X, at.Y);
            g.RotateTransform(angle + 90);
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
                g.DrawString(text, font, brush, 0, 0, format);
            g.Restore(state);
        }
    }
}
