// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Base gauge base with its labels.
using System.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Base
{
    public class LabelComponent : Label
    {
    }

    public class LabelComponentCollection : ComponentCollection<LabelComponent>
    {
        internal LabelComponentCollection(object owner) : base(owner)
        {
        }
    }

    /// <summary>A gauge of the Windows Forms control: it has labels, painted over its other parts.</summary>
    public abstract class BaseGaugeWin : BaseGauge
    {
        internal BaseGaugeWin()
        {
            Labels = new LabelComponentCollection(this);
        }

        public LabelComponentCollection Labels { get; }

        internal void PaintLabels(Graphics g)
        {
            foreach (var label in Labels)
                label.Paint(g);
        }

        /// <summary>A background layer's face: dark, with a silver rim; round when asked.</summary>
        internal static void PaintFace(Graphics g, RectangleF box, bool round)
        {
            using (var brush = new SolidBrush(Color.FromArgb(30, 30, 30)))
            using (var pen = new Pen(Color.Silver, 4))
            {
                if (round)
                {
                    g.FillEllipse(brush, box);
                    g.DrawEllipse(pen, box);
                }
                else
                {
                    g.FillRectangle(brush, box);
                    g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                }
            }
        }

        /// <summary>A marker: a yellow dot centred on the point.</summary>
        internal static void PaintMarker(Graphics g, PointF p)
        {
            g.FillEllipse(Brushes.Yellow, p.X - 6, p.Y - 6, 12, 12);
        }
    }
}
