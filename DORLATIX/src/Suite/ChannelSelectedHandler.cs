/*
 * Declares the delegate type for channel-selection event handlers.
 */
namespace DORLATIX.Suite
{
    public delegate void ChannelSelectedHandler( object sender, ChannelSelectedEventArgs e );
}
