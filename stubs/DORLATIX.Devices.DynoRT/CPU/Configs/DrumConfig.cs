// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    /// <summary>
    /// A drum's section of the dyno data file: masses in lb, circumference in ft.
    /// </summary>
    public abstract class DrumConfig : Configuration
    {
        public float DrumMass { get; set; }
        public float TireMass { get; set; }
        public float RetarderMass { get; set; }
        public float DrumCircumference { get; set; }
        public float BearingDragA { get; set; }
        public float BearingDragB { get; set; }
        public float BearingDragC { get; set; }
        public uint PickupEventCount { get; set; }
        public PickupDetection PickupDetection { get; set; }
        public decimal PickupTimeout { get; set; }
        public uint SerialNumber { get; set; }
    }
}
