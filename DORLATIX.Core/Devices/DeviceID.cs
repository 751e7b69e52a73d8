using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Names a device by its type number and its index among devices of that type. The default
    /// ID names no device.
    /// </summary>
    [Serializable]
    public struct DeviceID : IEquatable<DeviceID>
    {
        public DeviceID(int type, byte index)
        {
            Type = (ushort)type;
            Index = index;
        }

        public ushort Type { get; }

        public byte Index { get; }

        public bool Equals(DeviceID other) => Type == other.Type && Index == other.Index;

        public override bool Equals(object obj) => obj is DeviceID other && Equals(other);

        public override int GetHashCode() => (int)this;

        public static bool operator ==(DeviceID a, DeviceID b) => a.Equals(b);

        public static bool operator !=(DeviceID a, DeviceID b) => !a.Equals(b);

        /// <summary>Type and index packed in one number: type in the upper bits, index in the low byte.</summary>
        public static explicit operator int(DeviceID id) => (id.Type << 8) | id.Index;

        public override string ToString() => string.Format("{0}:{1}", Type, Index);
    }
}
