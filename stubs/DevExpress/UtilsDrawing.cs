// Stand-in for the DevExpress UI library (not served here): DevExpress.Utils.Drawing, a graphics with the brushes and pens drawn with it.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>
    /// Brushes and pens are made once per colour and kept until Dispose frees them; the graphics
    /// given is only held, not disposed.
    /// </summary>
    public enum ObjectState { Normal, Hot, Pressed }

    public class GraphicsCache : IDisposable
    {
        private readonly Dictionary<Color, SolidBrush> brushes = new Dictionary<Color, SolidBrush>();
        private readonly Dictionary<Color, Pen> pens = new Dictionary<Color, Pen>();

        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }

        public SolidBrush GetSolidBrush(Color color)
        {
            if (!brushes.TryGetValue(color, out SolidBrush brush))
                brushes[color] = brush = new SolidBrush(color);
            return brush;
        }

        public Pen GetPen(Color color)
        {
            if (!pens.TryGetValue(color, out Pen pen))
                pens[color] = pen = new Pen(color);
            return pen;
        }

        public void Dispose()
        {
            foreach (SolidBrush brush in brushes.Values)
                brush.Dispose();
            foreach (Pen pen in pens.Values)
                pen.Dispose();
            brushes.Clear();
            pens.Clear();
        }
    }

    public class HeaderObjectInfoArgs
    {
        public GraphicsCache Cache { get; set; }
        public Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
    }
}
