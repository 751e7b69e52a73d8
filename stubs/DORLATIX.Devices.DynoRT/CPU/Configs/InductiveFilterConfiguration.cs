// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Configs
{
    /// <summary>
    /// The inductive RPM pickup filter an RPM section sets; A to E are the named presets, any
    /// other setting matches none of them.
    /// </summary>
    public class InductiveFilterConfiguration
    {
        public static readonly InductiveFilterConfiguration A = new InductiveFilterConfiguration(1);
        public static readonly InductiveFilterConfiguration B = new InductiveFilterConfiguration(2);
        public static readonly InductiveFilterConfiguration C = new InductiveFilterConfiguration(3);
        public static readonly InductiveFilterConfiguration D = new InductiveFilterConfiguration(4);
        public static readonly InductiveFilterConfiguration E = new InductiveFilterConfiguration(5);

        private readonly byte filter;

        private InductiveFilterConfiguration(byte filter)
        {
            this.filter = filter;
        }

        /// <summary>The filter of an RPM section; no section means no filter.</summary>
        public InductiveFilterConfiguration(RPMConfig rpm)
            : this(rpm?.InductiveFilter ?? (byte)0)
        {
        }

        public override bool Equals(object obj) => obj is InductiveFilterConfiguration other && other.filter == filter;

        public override int GetHashCode() => filter;

        public static bool operator ==(InductiveFilterConfiguration a, InductiveFilterConfiguration b) => Equals(a, b);

        public static bool operator !=(InductiveFilterConfiguration a, InductiveFilterConfiguration b) => !Equals(a, b);
    }
}
