/*
 * Event delegate carrying FilterChannelEventArgs from a sender for channel filtering.
 */
namespace DORLATIX.Controls.DevX
{
    public delegate void FilterChannelHandler(object sender, FilterChannelEventArgs e);
}
