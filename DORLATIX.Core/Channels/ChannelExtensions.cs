namespace DORLATIX.Channels
{
    /// <summary>
    /// Channel ID helpers.
    /// </summary>
    public static class ChannelExtensions
    {
        public static bool IsAvailable(this ChannelID id)
        {
            return ChannelManager.IsAvailable(id);
        }
    }
}
