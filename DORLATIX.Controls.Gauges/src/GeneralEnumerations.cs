namespace DORLATIX.Controls.Gauges
{
    using System.Collections.Generic;

    /// <summary>
    /// The kinds of gauge that can be added. Pie, Graph and List are not stylized through
    /// BaseGaugeStylizer.
    /// </summary>
    public enum GaugeAddType
    {
        Circular,
        CircularWide,
        HalfCircular,
        QuarterLeft,
        QuarterRight,
        LinearHorizontal,
        LinearVertical,
        Digital,
        StateIndicator,
        Pie,
        Graph,
        List,
        // The names the DevExpress gauge templates (part 008) give the same kinds.
        NumericIndicator = Circular,
        SemiCircularIndicator = HalfCircular,
        HLinearIndicator = LinearHorizontal,
        VLinearIndicator = LinearVertical,
        DigitalIndicator = Digital,
        // The circular kinds by their sweep's opening: full, quarter, half.
        GaugeA0 = Circular,
        GaugeA90 = QuarterLeft,
        GaugeA180 = HalfCircular
    }

    public enum GaugeTheme
    {
        Default,
        Military,
        IceCold,
        Fire
    }

    /// <summary>
    /// Blend mode for layering images. Multiply darkens and Screen lightens.
    /// </summary>
    internal enum ImageCompositingMode
    {
        Normal,
        Multiply,
        Screen
    }

    /// <summary>
    /// The corner being dragged during a resize. The corner order differs from ControlBox, so
    /// convert between the two by name.
    /// </summary>
    public enum ResizeStyle
    {
        None,
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft
    }
}
