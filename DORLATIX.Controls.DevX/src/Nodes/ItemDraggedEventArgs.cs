/*
 * Delegate for tree item drag events, passing ItemDraggedEventArgs from the sender.
 */
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Controls.DevX.Nodes;

namespace DORLATIX.Controls.DevX.Nodes
{
    public delegate void ItemDraggedEventHandler(object sender, ItemDraggedEventArgs e);
}
