namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// A unit of measure. A value in this unit is (base value) * Multiplier + Offset, where the
    /// base unit of each group is the SI one (m/s, m/s², N, ms, lambda for air/fuel ratio).
    /// </summary>
    public class Unit
    {
        internal Unit(UnitType type, byte number, string abbreviation, double multiplier, double offset = 0.0)
        {
            Id = new UnitID((byte)type, number);
            Abbreviation = abbreviation;
            Multiplier = multiplier;
            Offset = offset;
        }

        public UnitID Id { get; }

        public string Abbreviation { get; }

        public double Multiplier { get; }

        public double Offset { get; }

        /// <summary>The group (UnitType) number of the unit.</summary>
        public byte GenericType => Id.GenericType;

        /// <summary>Decimals to show a value in this unit with; -1 leaves the format's default.</summary>
        public int Decimals { get; } = -1;

        /// <summary>No unit (null) is UnitID (0, 0).</summary>
        public static implicit operator UnitID(Unit unit) => unit?.Id;

        /// <summary>The unit's number within its group.</summary>
        public static explicit operator byte(Unit unit) => unit.Id.SpecificType;

        public override string ToString() => Abbreviation;

        public static class Group
        {
            public const byte Time = (byte)UnitType.Time;
        }

        public static class Speed
        {
            public static readonly Unit mph = new Unit(UnitType.Speed, 0, "mph", 2.2369362920544);
            public static readonly Unit kph = new Unit(UnitType.Speed, 1, "km/h", 3.6);
            public static readonly Unit fps = new Unit(UnitType.Speed, 2, "ft/s", 3.2808398950131);
            public static readonly Unit mps = new Unit(UnitType.Speed, 3, "m/s", 1.0);
        }

        public static class RPM
        {
            public static readonly Unit rpm = new Unit(UnitType.EngineSpeed, 0, "rpm", 1.0);
        }

        public static class EngineSpeed
        {
            public static readonly Unit rpm = RPM.rpm;
        }

        public static class Accelleration
        {
            public static readonly Unit fpsps = new Unit(UnitType.Accel, 0, "ft/s²", 3.2808398950131);
            public static readonly Unit mphps = new Unit(UnitType.Accel, 1, "mph/s", 2.2369362920544);
        }

        public static class Accel
        {
            public static readonly Unit ftPs2 = Accelleration.fpsps;
            public static readonly Unit NMpS2 = new Unit(UnitType.Accel, 2, "m/s²", 1.0);
        }

        public static class Torque
        {
            public static readonly Unit FootPounds = new Unit(UnitType.Torque, 0, "ft-lb", 0.7375621492783);
            public static readonly Unit ftlb = FootPounds;
        }

        public static class Force
        {
            public static readonly Unit lbf = new Unit(UnitType.Force, 0, "lbf", 0.2248089430997);
            public static readonly Unit N = new Unit(UnitType.Force, 1, "N", 1.0);
        }

        public static class Time
        {
            public static readonly Unit ms = new Unit(UnitType.Time, 0, "ms", 1.0);
            public static readonly Unit seconds = new Unit(UnitType.Time, 1, "s", 0.001);
        }

        public static class TimeUnit
        {
            public static readonly Unit Milliseconds = Time.ms;
        }

        public static class AFR
        {
            public static readonly Unit AfrGasoline = new Unit(UnitType.AirFuelRatio, 0, "AFR", 14.7);
            public static readonly Unit Lambda = new Unit(UnitType.AirFuelRatio, 1, "λ", 1.0);
        }
    }
}
