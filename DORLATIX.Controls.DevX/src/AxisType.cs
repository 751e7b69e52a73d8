/*
 * Internal enum naming the three spatial axes, visible only within this assembly.
 */
namespace DORLATIX.Controls.DevX
{
    internal enum AxisType
    {
        X,
        Y,
        Z,
    }
}
