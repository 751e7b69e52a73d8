/*
 * Carries the details of a click on a gauge range: the value clicked, the nearest major and minor
 * ticks, and the range and gauge involved.
 */
using DORLATIX.Channels;
using System;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    public class RangeClickEventArgs : EventArgs
    {
        public DimensionedQuantity ClickedValue { get; set; }
        public DimensionedQuantity NearestMajorTick { get; set; }
        public DimensionedQuantity NearestMinorTick { get; set; }
        public DisplayRange ClickedRange { get; set; }
        public CLGauge ClickedGauge { get; set; }
    }
}
