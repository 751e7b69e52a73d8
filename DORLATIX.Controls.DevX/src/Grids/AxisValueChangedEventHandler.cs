/*
 * Grid event delegate raised with AxisValueChangedEventArgs when an axis value changes.
 */
using DORLATIX.Controls.Grids.Cells;

namespace DORLATIX.Controls.DevX.Grids
{
    public delegate void AxisValueChangedEventHandler(object sender, AxisValueChangedEventArgs e);
}
