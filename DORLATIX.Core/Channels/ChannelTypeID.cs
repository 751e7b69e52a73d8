namespace DORLATIX.Channels
{
    /// <summary>
    /// The kind of data a channel carries. It describes a channel and is not part of its identity.
    /// </summary>
    public enum ChannelTypeID
    {
        All = 0,
        Scalar = 1,
        Range = 2,
        Periodic = 3,
    }
}
