/*
 * Grid delegate reporting a clicked cell control through WinForms DataGridViewCellEventArgs.
 */
using DORLATIX.Controls.Grids;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX.Grids
{
    public delegate void CellControlClickedEventHandler(object sender, DataGridViewCellEventArgs e);
}
