/*
 * Declares the styling contract for DevExpress gauges: one method per gauge layout, each given the
 * gauge to style and the rectangle it occupies.
 */
namespace DORLATIX.Controls.Gauges
{
    using DevExpress.XtraGauges.Win.Gauges.Circular;
    using DevExpress.XtraGauges.Win.Gauges.Digital;
    using DevExpress.XtraGauges.Win.Gauges.Linear;
    using DevExpress.XtraGauges.Win.Gauges.State;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The gauge type alone does not pick the layout: circular and half-circular both take a
    /// CircularGauge, vertical and horizontal both a LinearGauge.
    /// </summary>
    internal interface BaseGaugeStylizer
    {
        void StylizeCircularGauge(CircularGauge myCircularGauge, System.Drawing.Rectangle bounds);
        void StylizeHalfCircularGauge(CircularGauge myHalfCircularGauge, System.Drawing.Rectangle bounds);
        void StylizeVerticalLinearGauge(LinearGauge myVerticalLinearGauge, System.Drawing.Rectangle bounds);
        void StylizeHorizontalLinearGauge(LinearGauge myHorizontalLinearGauge, System.Drawing.Rectangle bounds);
        void StylizeDigitalGauge(DigitalGauge myDigitalGauge, System.Drawing.Rectangle bounds);
        void StylizeLedGauge(StateIndicatorGauge myLedGauge, System.Drawing.Rectangle bounds);
    }
}
