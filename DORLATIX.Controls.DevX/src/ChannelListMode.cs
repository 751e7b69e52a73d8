/*
 * Public two-value enum distinguishing a live channel list from a static one.
 */
namespace DORLATIX.Controls.DevX
{
    public enum ChannelListMode
    {
        Live,
        Static,
    }
}
