// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Commands
{
    /// <summary>
    /// A load control command: the source and the set points of drum 1 and drum 2, in the unit's
    /// native units.
    /// </summary>
    public class LoadControlParams
    {
        public LoadControlSource Source { get; set; }

        public float SetPoint1 { get; set; }

        public float SetPoint2 { get; set; }

        internal LoadControlParams Copy() => (LoadControlParams)MemberwiseClone();
    }
}
