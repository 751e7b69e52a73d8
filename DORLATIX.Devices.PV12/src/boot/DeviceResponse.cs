namespace DORLATIX.Devices.PV12.boot
{
    /// <summary>
    /// 设备回复或者结果标志
    /// </summary>
    public enum DeviceResponse : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        OK = 0x00,

        /// <summary>
        /// 设备操作失败 -- 不支持的命令
        /// </summary>
        ERR_UNSUPPORTED_COMMAND = 0x01,
        /// <summary>
        /// 设备操作失败 -- 正在进行另一个操作，请稍候
        /// </summary>
        ERR_OPERATION_IN_PROGRESS = 0x02,

        /// <summary>
        /// 设备操作失败 -- 硬件驱动程序失败
        /// </summary>
        ERR_DEVICE_HARDWARE_DRIVER_FAILURE = 0x03,
        /// <summary>
        /// 设备操作失败 -- 无效的设备参数
        /// </summary>
        ERR_DEVICE_INVALID_ARGUMENT = 0x04,
        /// <summary>
        /// 设备操作失败 -- 没有数据
        /// </summary>
        ERR_DEVICE_BUFFER_EMPTY = 0x05,
        /// <summary>
        /// 设备操作失败 -- 不支持的数据量（超过限制，或不足）
        /// </summary>
        ERR_DEVICE_BUFFER_OVERFLOW = 0x06,

        /// <summary>
        /// 没有接受到任何回复
        /// </summary>
        ERR_NO_RESPONSE = 0xFE,
        /// <summary>
        /// 整体操作失败 -- 未知问题
        /// </summary>
        ERR_UNKNOWN = 0xFF
    }
}
