using System.Drawing;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>Paints the marker of a target cell.</summary>
    public interface ICellTargetPainter
    {
        void Paint(Graphics graphics, Rectangle bounds);
    }
}
