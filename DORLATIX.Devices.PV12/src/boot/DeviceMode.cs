namespace DORLATIX.Devices.PV12.boot
{
    /// <summary>
    /// 设备模式
    /// </summary>
    public enum DeviceMode
    {
        /// <summary>
        /// Boot is zero, so an unset DeviceMode reads as Boot.
        /// </summary>
        Boot = 0,
        User = 1,
    }
}
