/*
 * Handler signature that receives only the sender, with no event arguments.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void EditModeExitRequestEventHandler(object sender);
}
