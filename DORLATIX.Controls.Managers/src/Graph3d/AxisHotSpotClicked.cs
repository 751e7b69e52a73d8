/*
 * Byte enum recording whether the X, Y or Z axis hot spot was clicked.
 */
namespace DORLATIX.Controls.Managers.Graph3d
{
    internal enum AxisHotSpotClicked : byte
    {
        XAxisClicked,
        YAxisClicked,
        ZAxisClicked,
    }
}
