/*
 * Declares control-box corner positions, gauge hit kinds and the handler signature raised for
 * range clicks.
 */
namespace DORLATIX.Controls.Gauges.CLGauges
{
    public enum ControlBox
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum GaugeHitType
    {
        NoHit,
        Gauge,
        Internal
    }

    public delegate void RangeClickedHandler(object sender, RangeClickEventArgs e);
}
