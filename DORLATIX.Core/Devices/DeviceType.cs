namespace DORLATIX.Devices
{
    /// <summary>
    /// Device type numbers by product name (the numbers DeviceID.Type carries).
    /// </summary>
    public static class DeviceType
    {
        /// <summary>The dyno's CPU unit.</summary>
        public const ushort DynoRT = DeviceTypeID.OFD2;

        /// <summary>The wideband air/fuel unit (WB2).</summary>
        public const ushort WB2 = 6;

        /// <summary>The original PowerVision logging unit (PVOG).</summary>
        public const ushort PowerVision = 101;

        /// <summary>The Power Vision 3 handheld.</summary>
        public const ushort PV3 = 105;

        /// <summary>The Power Vision CX (PV12) in its application.</summary>
        public const ushort PowerVisionCX8 = 102;

        /// <summary>Bluetooth links of a C3 network (audio and serial), which add to its serial number.</summary>
        public const ushort BluetoothA2dp = 0x0B01;
        public const ushort BluetoothPpp = 0x0B02;
    }
}
