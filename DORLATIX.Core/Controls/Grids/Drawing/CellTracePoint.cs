using System.Drawing;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>One point of a cell trace on screen; Opacity fades older points.</summary>
    public class CellTracePoint
    {
        public Point Location { get; set; }

        public int Opacity { get; set; } = 255;
    }
}
