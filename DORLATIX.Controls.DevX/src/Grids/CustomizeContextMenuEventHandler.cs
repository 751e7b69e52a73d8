/*
 * Delegate that lets handlers adjust a context menu through CustomizeContextMenuEventArgs.
 */
using DORLATIX.Utils;

namespace DORLATIX.Controls.DevX.Grids
{
    public delegate void CustomizeContextMenuEventHandler(object sender, CustomizeContextMenuEventArgs e);
}
