// Stand-in for the Gigasoft ProEssentials charting library (not served here): line annotations and table annotations (text boxes with clickable cells) kept per working table.
using System.Collections.Generic;
using System.Drawing;
using Gigasoft.ProEssentials.Enums;

namespace Gigasoft.ProEssentials
{
    public class AnnotationProps<TTable> where TTable : TableProps
    {
        internal AnnotationProps(TTable table)
        {
            Table = table;
        }

        public LineProps Line { get; } = new LineProps();
        public TTable Table { get; }
        public bool ShowAllTableAnnotations { get; set; } = true;
    }

    /// <summary>Horizontal lines at Y values, one per index.</summary>
    public class LineProps
    {
        public PeArray<double> YAxis { get; } = new PeArray<double>();
        public PeArray<LineAnnotationType> YAxisType { get; } = new PeArray<LineAnnotationType>();
        public PeArray<Color> YAxisColor { get; } = new PeArray<Color>(Color.Empty);
        public PeArray<string> YAxisText { get; } = new PeArray<string>("");
        public PeArray<int> YAxisAxis { get; } = new PeArray<int>();
        public PeArray<AnnotationInFront> YAxisInFront { get; } = new PeArray<AnnotationInFront>();
    }

    internal class TableState
    {
        public int Rows, Columns, X, Y, TextSize, Location;
        public bool Show;
        public TAMoveable Moveable;
        public TABorder Border;
        public System.Drawing.Color BackColor = System.Drawing.Color.Empty;
        public readonly PeArray2D<string> Text = new PeArray2D<string>("");
        public readonly PeArray2D<bool> HotSpot = new PeArray2D<bool>();
        public readonly PeArray2D<System.Drawing.Color> Color = new PeArray2D<System.Drawing.Color>(System.Drawing.Color.Empty);
        public readonly PeArray2D<LegendAnnotationType> Type = new PeArray2D<LegendAnnotationType>();
        public readonly PeArray2D<TAJustification> Justification = new PeArray2D<TAJustification>();
    }

    /// <summary>Table annotations; every member acts on the table chosen by <see cref="Working"/>.</summary>
    public abstract class TableProps
    {
        internal const int CustomLocation = (int)SGraphTALocation.Custom;
        private readonly PeChart chart;
        private readonly List<TableState> tables = new List<TableState>();

        internal TableProps(PeChart chart)
        {
            this.chart = chart;
        }

        internal int Count => tables.Count;

        internal TableState Get(int index)
        {
            while (tables.Count <= index) tables.Add(new TableState());
            return tables[index];
        }

        private TableState Current => Get(Working);

        public int Working { get; set; }
        public int Rows { get { return Current.Rows; } set { Current.Rows = value; } }
        public int Columns { get { return Current.Columns; } set { Current.Columns = value; } }
        public bool Show { get { return Current.Show; } set { Current.Show = value; } }
        public TAMoveable Moveable { get { return Current.Moveable; } set { Current.Moveable = value; } }
        public TABorder Border { get { return Current.Border; } set { Current.Border = value; } }
        public Color BackColor { get { return Current.BackColor; } set { Current.BackColor = value; } }
        public int TextSize { get { return Current.TextSize; } set { Current.TextSize = value; } }
        public PeArray2D<string> Text => Current.Text;
        public PeArray2D<bool> HotSpot => Current.HotSpot;
        public PeArray2D<Color> Color => Current.Color;
        public PeArray2D<LegendAnnotationType> Type => Current.Type;
        public PeArray2D<TAJustification> Justification => Current.Justification;

        /// <summary>The table's left edge in pixels (set, or where it is placed by default).</summary>
        public int X { get { return chart.TableOrigin(Working).X; } set { Current.X = value; } }
        public int Y { get { return chart.TableOrigin(Working).Y; } set { Current.Y = value; } }

        /// <summary>The rectangle the table takes on the chart; empty while it is hidden or has no cells.</summary>
        public Rectangle GetRectTA() => chart.TableBounds(Working);

        internal int LocationValue
        {
            get { return Current.Location; }
            set
            {
                // Moving to a custom place starts from where the table is now.
                if (value == CustomLocation && Current.Location != CustomLocation)
                {
                    Point origin = chart.TableOrigin(Working);
                    Current.X = origin.X;
                    Current.Y = origin.Y;
                }
                Current.Location = value;
            }
        }
    }

    public class SGraphTableProps : TableProps
    {
        internal SGraphTableProps(PeChart chart) : base(chart) { }

        public SGraphTALocation Location { get { return (SGraphTALocation)LocationValue; } set { LocationValue = (int)value; } }
    }

    public class ThreeDTableProps : TableProps
    {
        internal ThreeDTableProps(PeChart chart) : base(chart) { }

        public TALocation Location { get { return (TALocation)LocationValue; } set { LocationValue = (int)value; } }
    }
}
