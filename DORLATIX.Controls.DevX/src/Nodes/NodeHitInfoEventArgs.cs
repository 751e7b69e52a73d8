/*
 * Delegate delivering NodeHitInfoEventArgs from a sender for node hit notifications.
 */
namespace DORLATIX.Controls.DevX.Nodes
{
    public delegate void NodeHitInfoEventHandler(object sender, NodeHitInfoEventArgs e);
}
