namespace DORLATIX.Devices.PV12
{
    /// <summary>
    /// Keys of the items inside a debug channel item of a channel packet (KLV_Key.PVCX_DEBUG_CHANNEL).
    /// </summary>
    public enum PVCxDebugChannelProperty : uint
    {
        /// <summary>The channel's number (one byte).</summary>
        IndexOfChannel = 1,
        /// <summary>The channel's name (text).</summary>
        ChannelName = 2,
        ChannelValueInt32 = 3,
        ChannelValueFloat = 4,
        ChannelValueDouble = 5,
    }
}
