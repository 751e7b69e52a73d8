/*
 * Keyboard delegate for tree lists that receives only the affected TreeListNode and no sender.
 */
using DORLATIX.Utils;
using DevExpress.XtraTreeList.Nodes;

namespace DORLATIX.Controls.DevX
{
    public delegate void TreeKeyboardEventHandler(TreeListNode node);
}
