/*
 * Plain holder of a LoadControlSource and two set-point values, with no behaviour.
 */
using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.Controls.Gauges.CLGauges
{
    internal class LoadControlState
    {
        public LoadControlSource LCSource { get; set; }
        public double SetPoint1 { get; set; }
        public double SetPoint2 { get; set; }
    }
}
