// Stand-in for the Gigasoft ProEssentials charting library (not served here): the 2-D scientific graph control: stacked axes of X/Y subsets drawn as lines, clickable axis labels and draggable table annotations.
using System;
using System.Drawing;
using Gigasoft.ProEssentials.EventArg;

namespace Gigasoft.ProEssentials
{
    public class Pesgo : PeChart
    {
        public Pesgo()
        {
            PeAnnotation = new AnnotationProps<SGraphTableProps>(new SGraphTableProps(this));
        }

        public AnnotationProps<SGraphTableProps> PeAnnotation { get; }
        public GridProps PeGrid { get; } = new GridProps();
        public FontProps PeFont { get; } = new FontProps();

        /// <summary>Raised when the user presses on the X axis label.</summary>
        public event EventHandler<XAxisLabelEventArgs> PeXAxisLabel;
        /// <summary>Raised when the user presses on a left or right Y axis label.</summary>
        public event EventHandler<YAxisLabelEventArgs> PeYAxisLabel;
        /// <summary>Raised when the user has dragged a table annotation to a new place.</summary>
        public event EventHandler<TAMovedEventArgs> PeTAMoved;
        /// <summary>Raised after the user changed the chart (a table dragged), once its new state is set.</summary>
        public event EventHandler PeParamUpdate;

        internal override TableProps Tables => PeAnnotation.Table;
        internal override int WorkingAxisIndex => PeGrid.WorkingAxis;
        internal override int AxisCount => Math.Max(1, PeGrid.MultiAxesSubsets.Count);

        internal override float AxisShare(int axis)
        {
            float share = PeGrid.MultiAxesProportions[axis];
            return share > 0f ? share : 1f / AxisCount;
        }

        private Rectangle YLabelRect(int axis, bool right)
        {
            Rectangle a = AxisRect(axis);
            return new Rectangle(right ? a.Right : 0, a.Top, Strip, a.Height);
        }

        private Rectangle XLabelRect => new Rectangle(PlotArea.Left, PlotArea.Bottom, PlotArea.Width, Strip);

        internal override void OnPlotMouseDown(Point p)
        {
            if (XLabelRect.Contains(p))
            {
                PeXAxisLabel?.Invoke(this, new XAxisLabelEventArgs());
                return;
            }
            for (int axis = 0; axis < AxisCount; axis++)
            {
                if (YLabelRect(axis, false).Contains(p)) PeYAxisLabel?.Invoke(this, new YAxisLabelEventArgs(axis, false));
                else if (YLabelRect(axis, true).Contains(p)) PeYAxisLabel?.Invoke(this, new YAxisLabelEventArgs(axis, true));
            }
        }

        internal override void OnTableMoved(int table)
        {
            PeTAMoved?.Invoke(this, new TAMovedEventArgs(table));
            PeParamUpdate?.Invoke(this, EventArgs.Empty);
        }

        private static bool Plotted(double v) => v != double.MaxValue && !double.IsNaN(v) && !double.IsInfinity(v);

        internal override void PaintPlot(Graphics g, Color text)
        {
            TextRendererDraw(g, PeString.XAxisLabel, text, XLabelRect);
            int first = 0;
            for (int axis = 0; axis < AxisCount; axis++)
            {
                Rectangle a = AxisRect(axis);
                g.DrawRectangle(Pens.Gray, a.X, a.Y, Math.Max(0, a.Width - 1), Math.Max(0, a.Height - 1));
                DrawVertical(g, PeString.YLabelOf(axis), Font, text, YLabelRect(axis, false));
                DrawVertical(g, PeString.RYLabelOf(axis), Font, text, YLabelRect(axis, true));
                int count = PeGrid.MultiAxesSubsets.Count == 0 ? PeData.Subsets : PeGrid.MultiAxesSubsets[axis];
                PaintSubsets(g, a, first, count);
                first += count;
            }
        }

        private void TextRendererDraw(Graphics g, string s, Color color, Rectangle r) =>
            System.Windows.Forms.TextRenderer.DrawText(g, s, Font, r, color, System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);

        /// <summary>Draws each subset as a line scaled to its own Y range; points set to double.MaxValue are gaps.</summary>
        private void PaintSubsets(Graphics g, Rectangle a, int first, int count)
        {
            int points = PeData.Points;
            double minX = double.MaxValue, maxX = double.MinValue;
            for (int s = first; s < first + count; s++)
                for (int p = 0; p < points; p++)
                {
                    double x = PeData.Xii[s, p];
                    if (!Plotted(x)) continue;
                    minX = Math.Min(minX, x);
                    maxX = Math.Max(maxX, x);
                }
            if (minX >= maxX || a.Width <= 0 || a.Height <= 0) return;
            for (int s = first; s < first + count; s++)
            {
                double minY = double.MaxValue, maxY = double.MinValue;
                for (int p = 0; p < points; p++)
                {
                    double y = PeData.Yii[s, p];
                    if (!Plotted(y)) continue;
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);
                }
                if (minY > maxY) continue;
                if (minY == maxY) { minY -= 1; maxY += 1; }
                using (var pen = new Pen(SubsetColor(s)))
                {
                    PointF? last = null;
                    for (int p = 0; p < points; p++)
                    {
                        double x = PeData.Xii[s, p], y = PeData.Yii[s, p];
                        if (!Plotted(x) || !Plotted(y)) { last = null; continue; }
                        var pt = new PointF(a.Left + (float)((x - minX) / (maxX - minX) * a.Width), a.Bottom - (float)((y - minY) / (maxY - minY) * a.Height));
                        if (last.HasValue) g.DrawLine(pen, last.Value, pt);
                        last = pt;
                    }
                }
            }
        }
    }
}
