using System;

namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// The event arguments for the BrakeChanged event.
    /// </summary>
    public class BrakeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the old brake state.
        /// </summary>
        /// <value>
        /// The old brake state.
        /// </value>
        public BrakeState OldState { get; set; }

        /// <summary>
        /// Gets or sets the new brake state.
        /// </summary>
        /// <value>
        /// The new brake state.
        /// </value>
        public BrakeState NewState { get; set; }
    }
}
