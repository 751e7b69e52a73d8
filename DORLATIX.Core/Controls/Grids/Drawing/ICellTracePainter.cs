using System.Collections.Generic;
using System.Drawing;

namespace DORLATIX.Controls.Grids.Drawing
{
    /// <summary>Paints the trace of the operating point over the cells, oldest point first.</summary>
    public interface ICellTracePainter
    {
        void Paint(Graphics graphics, IList<CellTracePoint> trace);
    }
}
