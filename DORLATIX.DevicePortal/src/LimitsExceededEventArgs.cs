using System;

using DORLATIX.Channels;

namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// Event args representing a limits exceeded event.
    /// </summary>
    public class LimitsExceededEventArgs : EventArgs
    {
        /// <summary>
        /// Event message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Channel exceeding its limit.
        /// </summary>
        public ChannelID LimitChannel { get; set; }

        /// <summary>
        /// Limit for the channel that is exceeded.
        /// </summary>
        public DimensionedQuantity Limit { get; set; }

        /// <summary>
        /// Offending sample leading to the limits exceeded event.
        /// </summary>
        public Sample Evidence { get; set; }
    }
}
