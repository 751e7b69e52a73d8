/*
 * Lists eight data modes with fixed values 0 to 7, with None last at 7.
 */
namespace DORLATIX.Controls.Managers.Grids
{
    public enum DataMode
    {
        Averages = 0,
        Weights = 1,
        HitCounts = 2,
        Highest = 3,
        Lowest = 4,
        Recent = 5,
        Diff = 6,
        None = 7
    }
}
