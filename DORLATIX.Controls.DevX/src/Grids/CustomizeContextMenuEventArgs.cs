using System;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// An event args that contains a Menu to customize.
    /// </summary>
    public class CustomizeContextMenuEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the <see cref="Menu"/> that is to be customized as part of this event.
        /// </summary>
        public ContextMenu Menu { get; set; }

    }
}
