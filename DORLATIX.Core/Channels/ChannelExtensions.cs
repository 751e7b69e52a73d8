namespace DORLATIX.Channels
{
    /// <summary>
    /// Channel ID and sample helpers.
    /// </summary>
    public static class ChannelExtensions
    {
        public static bool IsAvailable(this ChannelID id)
        {
            return ChannelManager.IsAvailable(id);
        }

        /// <summary>
        /// Whether a sample holds a finite value; no sample (null), as a gauge holds before its
        /// channel reports or after it stops, is not valid.
        /// </summary>
        public static bool IsValid(this Sample sample)
        {
            return sample != null && !double.IsNaN(sample.UnconvertedValue) && !double.IsInfinity(sample.UnconvertedValue);
        }

        /// <summary>True when the channel's visibility is within ChannelManager.ChanVisibility (as channel lists filter).</summary>
        public static bool IsVisible(this ChannelID id)
        {
            ChannelInfo info = ChannelManager.GetChannelInfo(id);
            return info != null && info.Visibility <= ChannelManager.ChanVisibility;
        }
    }
}
