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
        /// <summary>Kept by its maker (e.g. a definition's axis monitors), not listed for users.</summary>
        Private,
        /// <summary>A unit's table lookup values, named as the unit names them.</summary>
        TABLE_ll,
    }
}
