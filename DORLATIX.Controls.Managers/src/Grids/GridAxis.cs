/*
 * Names the three grid axes, X, Y and Z, valued 0 to 2.
 */
namespace DORLATIX.Controls.Managers.Grids
{
    public enum GridAxis
    {
        X = 0,
        Y = 1,
        Z = 2
    }
}
