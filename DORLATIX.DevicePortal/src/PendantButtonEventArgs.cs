using System;
using DORLATIX.Devices.DynoRT.Pendant;

namespace DORLATIX.DevicePortal
{
    /// <summary>
    /// Function to call to handle pendant buttons.
    /// </summary>
    public delegate void PendantButtonHandler(object sender, PendantButtonEventArgs e);

    /// <summary>
    /// Event args representing a pendant button event.
    /// </summary>
    public class PendantButtonEventArgs : EventArgs
    {
        /// <summary>
        /// DynoRT pendant channel id.
        /// </summary>
        public PendantChannelID Button { get; private set; }

        /// <summary>
        /// Was the event handled?
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Pendant channel to initialize with.</param>
        public PendantButtonEventArgs(PendantChannelID id)
        {
            // The button is fixed at construction; only Handled changes afterwards, so that one
            // handler can mark the press as taken care of for the handlers after it.
            Button = id;
        }
    }
}
