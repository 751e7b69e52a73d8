/*
 * Names two channel modes, live view and file complete, with fixed values 0 and 1.
 */
namespace DORLATIX.Controls.Managers.Grids
{
     public enum ChannelMode
    {
        LiveView = 0,
        FileComplete = 1
    }
}
