/*
 * Grid axis selector enum, with None as the zero default ahead of X and Y.
 */
namespace DORLATIX.Controls.DevX.Grids
{
    public enum eAxisType
    {
        None, X, Y,        
    }
}
