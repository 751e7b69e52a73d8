namespace DORLATIX.Channels
{
    /// <summary>
    /// Channel ID helpers.
    /// </summary>
    public static class ChannelExtensions
    {
        /// <summary>True for a sample with a real value; false for none (null), NaN or infinity.</summary>
        public static bool IsValid(this Sample sample)
        {
            return sample != null && !double.IsNaN(sample.UnconvertedValue) && !double.IsInfinity(sample.UnconvertedValue);
        }

        public static bool IsAvailable(this ChannelID id)
        {
            return ChannelManager.IsAvailable(id);
        }

        /// <summary>The name of the supported channel with this ID's source type and number, else the ID written out.</summary>
        public static string GetNameFromSupported(this ChannelID id)
        {
            return ChannelManager.GetSupportedChannelInfo(id)?.Name ?? id.ToString();
        }

        /// <summary>True when the channel's visibility is within ChannelManager.ChanVisibility (as channel lists filter).</summary>
        public static bool IsVisible(this ChannelID id)
        {
            ChannelInfo info = ChannelManager.GetChannelInfo(id);
            return info != null && info.Visibility <= ChannelManager.ChanVisibility;
        }
    }
}
