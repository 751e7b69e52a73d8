namespace DORLATIX.Controls.Gauges.CLGauges
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>Text effects for gauge labels.</summary>
    internal static class Effects
    {
        /// <summary>
        /// Draws white text ringed by a black outline, so it reads on light and dark faces alike;
        /// the point and format place it as DrawString would.
        /// </summary>
        public static void DrawStringWithOutline(Graphics g, string text, PointF point, Font font, StringFormat format)
        {
            using (var path = new GraphicsPath())
            {
                float emSize = g.DpiY * font.SizeInPoints / 72f;
                path.AddString(text, font.FontFamily, (int)font.Style, emSize, point, format);
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var pen = new Pen(Color.Black, 3f) { LineJoin = LineJoin.Round })
                    g.DrawPath(pen, path);
                g.FillPath(Brushes.White, path);
                g.SmoothingMode = mode;
            }
        }
    }
}
