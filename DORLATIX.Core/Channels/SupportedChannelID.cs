namespace DORLATIX.Channels
{
    /// <summary>
    /// Names a supported channel (a channel definition) apart from the device instance it comes
    /// from: every ChannelID with the same source type and channel number maps to the same one.
    /// </summary>
    public struct SupportedChannelID
    {
        public SupportedChannelID(ChannelID id)
        {
            SourceType = id.SourceType;
            SourceChannel = id.SourceChannel;
        }

        public SourceTypeID SourceType { get; set; }

        public uint SourceChannel { get; set; }
    }
}
