namespace DORLATIX.Files.Binary
{
    /// <summary>
    /// Keys of the key-length-value items a Power Vision CX streams in its channel packets. The
    /// packet's first byte is its command (0xCB), read as the low byte of the first item's key, so
    /// each key's low byte is 0xCB.
    /// </summary>
    public enum KLV_Key : ushort
    {
        /// <summary>The wideband inputs: count, then per sensor lambda (2 bytes), status, diagnostic code.</summary>
        PVCX_WIDEBAND_INFO = 0x03CB,
        /// <summary>A debug channel, itself key-length-value items (index, name, value).</summary>
        PVCX_DEBUG_CHANNEL = 0x04CB,
    }
}
