namespace DORLATIX.Devices
{
    /// <summary>
    /// Device type numbers by product name (the numbers DeviceID.Type carries).
    /// </summary>
    public static class DeviceType
    {
        /// <summary>The wideband air/fuel unit (WB2).</summary>
        public const ushort WB2 = 6;

        /// <summary>The original PowerVision logging unit (PVOG).</summary>
        public const ushort PowerVision = 101;
    }
}
