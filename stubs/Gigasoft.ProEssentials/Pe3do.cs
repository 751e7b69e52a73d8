// Stand-in for the Gigasoft ProEssentials charting library (not served here): the 3-D surface graph control, drawn flat as seen from above (X across, Z up, each cell's Y in the contour colours).
using System;
using System.Drawing;

namespace Gigasoft.ProEssentials
{
    public class Pe3do : PeChart
    {
        public Pe3do()
        {
            PeAnnotation = new AnnotationProps<ThreeDTableProps>(new ThreeDTableProps(this));
        }

        public AnnotationProps<ThreeDTableProps> PeAnnotation { get; }
        public UserInterfaceProps PeUserInterface { get; } = new UserInterfaceProps();

        internal override TableProps Tables => PeAnnotation.Table;

        /// <summary>
        /// This stub draws a flat colour map of Y by subset and point, in 17 bands between the
        /// manual contour limits. ProEssentials renders a rotatable 3-D surface instead.
        /// </summary>
        internal override void PaintPlot(Graphics g, Color text)
        {
            Rectangle a = AxisRect(0);
            g.DrawRectangle(Pens.Gray, a.X, a.Y, Math.Max(0, a.Width - 1), Math.Max(0, a.Height - 1));
            System.Windows.Forms.TextRenderer.DrawText(g, "X: " + PeString.XAxisLabel + "   Y: " + PeString.YAxisLabel + "   Z: " + PeString.ZAxisLabel,
                Font, new Rectangle(a.Left, a.Bottom, a.Width, Strip), text, System.Windows.Forms.TextFormatFlags.HorizontalCenter);
            int subsets = PeData.Subsets, points = PeData.Points;
            if (subsets <= 0 || points <= 0 || a.Width <= 0 || a.Height <= 0) return;
            double min = PePlot.Option.ManualContourMin, max = PePlot.Option.ManualContourMax;
            float w = (float)a.Width / points, h = (float)a.Height / subsets;
            for (int s = 0; s < subsets; s++)
                for (int p = 0; p < points; p++)
                {
                    double y = PeData.Y[s, p];
                    int band = max > min ? (int)Math.Max(0, Math.Min(16, (y - min) / (max - min) * 17)) : 0;
                    using (var brush = new SolidBrush(SubsetColor(band)))
                        g.FillRectangle(brush, a.Left + p * w, a.Bottom - (s + 1) * h, w, h);
                }
        }
    }
}
