// Stand-in for the Gigasoft ProEssentials charting library (not served here): plotting, style and hot-spot enumerations (values are kept, not drawn to the vendor's rules).
namespace Gigasoft.ProEssentials.Enums
{
    // A plotting method may be raised by 1000 to put the subset on the right axis.
    public enum SGraphPlottingMethods { Line, Area }
    public enum ThreeDGraphPlottingMethod { Four }
    public enum DataShadows { None }
    // 11 is left unnamed: the graph manager uses the raw value 11 as its thickest line.
    public enum LineType
    {
        ThinSolid, Dash, MediumSolid, ThickSolid, ExtraThickSolid, ExtraExtraThinSolid, ExtraExtraThickSolid,
        MediumDashDotDot, ThickDashDotDot, ExtraThickDashDotDot
    }
    public enum PointType { Dot }
    public enum ShowAxis { Show }
    public enum RenderEngine { Hybrid }
    public enum RotationDetail { PlottingMethod }
    public enum ShowBoundingBox { Use3DAxes }
    public enum GradientStyle { Rightward }
    public enum ManualScaleControl { MinMax }
    public enum FontSize { }
    public enum SimpleLegendStyle { LeftFormer }
    public enum LegendLocation { Right }
    public enum HotSpotSize { Large }
    // The graph manager treats hot spot types 23 to 25 as table annotations.
    public enum HotSpotType { None = 0, TableAnnotation = 23 }
}
