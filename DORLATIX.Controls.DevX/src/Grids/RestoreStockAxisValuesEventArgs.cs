/*
 * Delegate passing the cells and axis kind whose stock axis values are to be restored.
 */
using DORLATIX.Controls.Grids;
using DORLATIX.Controls.Grids.Cells;


namespace DORLATIX.Controls.DevX.Grids
{
    public delegate void RestoreStockAxisValuesEventHandler(object sender, Cell[] indices, eAxisType axisType);
}
