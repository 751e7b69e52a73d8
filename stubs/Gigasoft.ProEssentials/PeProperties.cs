// Stand-in for the Gigasoft ProEssentials charting library (not served here): the chart's property groups; data, labels and axes are kept and read back, styling values are only kept.
using System;
using System.Drawing;
using Gigasoft.ProEssentials.Enums;

namespace Gigasoft.ProEssentials
{
    public class DataProps
    {
        private int subsets, points;
        internal readonly PeArray2D<double> XValues = new PeArray2D<double>();
        internal readonly PeArray2D<double> YValues = new PeArray2D<double>();
        internal readonly PeArray2D<double> ZValues = new PeArray2D<double>();

        internal DataProps()
        {
            X = new PeFloatArray2D(XValues);
            Y = new PeFloatArray2D(YValues);
            Z = new PeFloatArray2D(ZValues);
        }

        /// <summary>The number of subsets: as set, or more when data was set past it.</summary>
        public int Subsets
        {
            get { return Math.Max(subsets, Math.Max(XValues.Rows, YValues.Rows)); }
            set { subsets = value; }
        }

        /// <summary>The number of points per subset: as set, or more when data was set past it.</summary>
        public int Points
        {
            get { return Math.Max(points, Math.Max(XValues.Columns, YValues.Columns)); }
            set { points = value; }
        }

        /// <summary>The number of points per subset as last set.</summary>
        internal int SetPoints => points;

        public PeArray2D<double> Xii => XValues;
        public PeArray2D<double> Yii => YValues;
        public PeFloatArray2D X { get; }
        public PeFloatArray2D Y { get; }
        public PeFloatArray2D Z { get; }
    }

    public class StringProps
    {
        private readonly Func<int> workingAxis;
        private readonly PeArray<string> yAxisLabels = new PeArray<string>(""), ryAxisLabels = new PeArray<string>("");
        private string mainTitle = "", xAxisLabel = "", zAxisLabel = "";

        internal StringProps(Func<int> workingAxis)
        {
            this.workingAxis = workingAxis;
        }

        public string MainTitle { get { return mainTitle; } set { mainTitle = value ?? ""; } }
        public string XAxisLabel { get { return xAxisLabel; } set { xAxisLabel = value ?? ""; } }
        public string ZAxisLabel { get { return zAxisLabel; } set { zAxisLabel = value ?? ""; } }

        /// <summary>The left Y axis label of the working axis.</summary>
        public string YAxisLabel { get { return yAxisLabels[workingAxis()]; } set { yAxisLabels[workingAxis()] = value ?? ""; } }

        /// <summary>The right Y axis label of the working axis.</summary>
        public string RYAxisLabel { get { return ryAxisLabels[workingAxis()]; } set { ryAxisLabels[workingAxis()] = value ?? ""; } }

        internal string YLabelOf(int axis) => yAxisLabels[axis];
        internal string RYLabelOf(int axis) => ryAxisLabels[axis];
    }

    public class GridProps
    {
        public int WorkingAxis { get; set; }
        public GridConfigureProps Configure { get; } = new GridConfigureProps();
        public GridOptionProps Option { get; } = new GridOptionProps();
        /// <summary>Subsets on each stacked axis, from the top.</summary>
        public PeArray<int> MultiAxesSubsets { get; } = new PeArray<int>();
        /// <summary>Share of the height of each stacked axis.</summary>
        public PeArray<float> MultiAxesProportions { get; } = new PeArray<float>();
    }

    public class GridConfigureProps
    {
        public double ManualXAxisTick { get; set; }
    }

    public class GridOptionProps
    {
        public ShowAxis ShowYAxis { get; set; }
        public ShowAxis ShowRYAxis { get; set; }
    }

    public class ColorProps
    {
        public PeArray<Color> SubsetColors { get; } = new PeArray<Color>(Color.Empty);
        public Color Desk { get; set; } = Color.Empty;
        public bool BitmapGradientMode { get; set; }
        public Color DeskGradientStart { get; set; }
        public Color DeskGradientEnd { get; set; }
        public GradientStyle DeskGradientStyle { get; set; }
        public Color BarBorderColor { get; set; }
        public Color GraphForeground { get; set; }
        public Color Text { get; set; } = Color.Black;
    }

    public class ConfigureProps
    {
        public RenderEngine RenderEngine { get; set; }
        public bool AntiAliasGraphics { get; set; }
        public bool AntiAliasText { get; set; }
    }

    public class FontProps
    {
        public FontSize FontSize { get; set; }
        public float SizeGlobalCntl { get; set; } = 1f;
    }

    public class LegendProps
    {
        public PeArray<LineType> SubsetLineTypes { get; } = new PeArray<LineType>();
        public PeArray<PointType> SubsetPointTypes { get; } = new PeArray<PointType>();
        public bool SimplePoint { get; set; }
        public SimpleLegendStyle Style { get; set; }
        public LegendLocation Location { get; set; }
        public bool ContourStyle { get; set; }
    }

    public class PlotProps
    {
        /// <summary>The 2-D plotting method of each subset.</summary>
        public PeArray<SGraphPlottingMethods> Methods { get; } = new PeArray<SGraphPlottingMethods>();
        /// <summary>The 3-D plotting method.</summary>
        public ThreeDGraphPlottingMethod Method { get; set; }
        public DataShadows DataShadows { get; set; }
        public bool MarkDataPoints { get; set; }
        public PlotOptionProps Option { get; } = new PlotOptionProps();
    }

    public class PlotOptionProps
    {
        public bool LineShadows { get; set; }
        public RotationDetail RotationDetail { get; set; }
        public ShowBoundingBox ShowBoundingBox { get; set; }
        public bool SurfacePolygonBorders { get; set; }
        public ManualScaleControl ManualContourScaleControl { get; set; }
        public double ManualContourMax { get; set; }
        public double ManualContourMin { get; set; }
        public double ManualContourLine { get; set; }
    }

    public class SpecialProps
    {
        internal SpecialProps(IntPtr hObject)
        {
            HObject = hObject;
        }

        public int DpiX { get; set; }
        public int DpiY { get; set; }
        /// <summary>The chart's handle for the <see cref="Api"/> calls.</summary>
        public IntPtr HObject { get; }
    }

    public class UserInterfaceProps
    {
        public ScrollbarProps Scrollbar { get; } = new ScrollbarProps();
        public HotSpotProps HotSpot { get; } = new HotSpotProps();
    }

    public class ScrollbarProps
    {
        public bool MouseDraggingX { get; set; }
        public bool MouseDraggingY { get; set; }
        public int ViewingHeight { get; set; }
        public int DegreeOfRotation { get; set; }
    }

    public class HotSpotProps
    {
        public HotSpotSize Size { get; set; }
    }
}
