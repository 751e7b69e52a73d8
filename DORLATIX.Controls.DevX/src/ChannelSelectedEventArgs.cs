/*
 * Delegate for channel selection events, taking an object and ChannelSelectedEventArgs.
 */
using System.Windows.Forms;
using DORLATIX.Channels;

namespace DORLATIX.Controls.DevX
{
    public delegate void ChannelSelectedHandler(object args, ChannelSelectedEventArgs e);
}
