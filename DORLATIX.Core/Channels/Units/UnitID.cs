using System;

namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// Names a unit by its group (a UnitType) and its number within the group. Null means no
    /// unit; two IDs are equal when group and number are.
    /// </summary>
    [Serializable]
    public sealed class UnitID : IEquatable<UnitID>
    {
        public UnitID(byte genericType, byte specificType)
        {
            GenericType = genericType;
            SpecificType = specificType;
        }

        public byte GenericType { get; }

        public byte SpecificType { get; }

        public bool Equals(UnitID other) => !ReferenceEquals(other, null) && GenericType == other.GenericType && SpecificType == other.SpecificType;

        public override bool Equals(object obj) => obj is UnitID other && Equals(other);

        public override int GetHashCode() => (GenericType << 8) | SpecificType;

        public static bool operator ==(UnitID a, UnitID b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);

        public static bool operator !=(UnitID a, UnitID b) => !(a == b);

        public override string ToString() => string.Format("{0}:{1}", (UnitType)GenericType, SpecificType);
    }
}
