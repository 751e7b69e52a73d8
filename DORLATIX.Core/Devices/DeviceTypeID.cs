using System;

namespace DORLATIX.Devices
{
    /// <summary>
    /// Gives a device class its device type number; the known dyno types are named here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DeviceTypeID : Attribute
    {
        /// <summary>The dyno CPU unit in its main application.</summary>
        public const ushort OFD2 = 64;

        /// <summary>The dyno CPU unit in its bootloader.</summary>
        public const ushort OFD3_BL = 65;

        public DeviceTypeID(ushort id)
        {
            ID = id;
        }

        public ushort ID { get; }
    }
}
