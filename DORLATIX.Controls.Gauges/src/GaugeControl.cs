/*
 * Declares the callback signatures used for copying, replacing, adding, removing and clicking
 * gauges.
 */
namespace DORLATIX.Controls.Gauges
{
    using DevExpress.XtraGauges.Core.Model;

    public delegate void GaugeCopied(BaseGauge oldGauge, BaseGauge newGauge);
    public delegate void GaugeChanged(BaseGauge oldGauge, BaseGauge newGauge);
    public delegate void AfterGaugeAdded(BaseGauge gauge);
    public delegate void BeforeGaugeRemoved(BaseGauge gauge);
    /// <summary>
    /// Passing clickedValue by ref lets a handler replace the clicked value.
    /// </summary>
    public delegate int GaugeClicked(BaseGauge gauge, ref double clickedValue);
    public delegate void GaugeDoubleClicked(BaseGauge gauge);
}
