using System.Drawing;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>Paints a grid's background and cells.</summary>
    public interface IGridPainter
    {
        void Paint(Graphics graphics);
    }
}
