namespace DORLATIX.Channels
{
    /// <summary>
    /// Where a channel is shown: everywhere, only when asked for (hidden), or never to the user
    /// (internal only, its name is not translated).
    /// </summary>
    public enum ChannelVisibility
    {
        Visible,
        Hidden,
        InternalOnly,
    }
}
