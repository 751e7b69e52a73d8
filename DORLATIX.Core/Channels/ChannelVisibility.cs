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
        /// <summary>Shown among the advanced channels only.</summary>
        Advanced,
        /// <summary>No restriction stated: shown as a visible channel.</summary>
        None,
        /// <summary>A developer's debugging value.</summary>
        Debug,
    }
}
