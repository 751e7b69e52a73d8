/*
 * Creates brushes, pens and fonts on first request and keeps them in static dictionaries: one
 * brush per color, one pen per color, width and dash style, and one font per family name, size and
 * style. Later calls with the same key return the same instance, so callers share it and should
 * not dispose or change it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DORLATIX.Controls
{
    /// <summary>Brushes, pens and fonts the controls' painting reuses from paint to paint (UI thread only).</summary>
    public static class Cache
    {
        private static readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        private static readonly Dictionary<(Color, float, DashStyle), Pen> pens = new Dictionary<(Color, float, DashStyle), Pen>();
        private static readonly Dictionary<(string, float, FontStyle), Font> fonts = new Dictionary<(string, float, FontStyle), Font>();

        public static Brush GetBrush(Color color)
        {
            if (!brushes.TryGetValue(color, out SolidBrush brush))
                brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public static Pen GetPen(Color color, float width = 1, DashStyle dashStyle = DashStyle.Solid)
        {
            if (!pens.TryGetValue((color, width, dashStyle), out Pen pen))
                pens[(color, width, dashStyle)] = pen = new Pen(color, width) { DashStyle = dashStyle };
            return pen;
        }

        public static Font GetFont(FontFamily family, float size, FontStyle style)
        {
            // The key uses the family's name, so two FontFamily objects with the same name get the
            // same Font.
            if (!fonts.TryGetValue((family.Name, size, style), out Font font))
                fonts[(family.Name, size, style)] = font = new Font(family, size, style);
            return font;
        }
    }
}
