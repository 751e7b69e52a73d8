/*
 * Enum of grid animation kinds, where flashing is the only kind defined.
 */
namespace DORLATIX.Controls.DevX.Grids
{
    public enum AnimationType
    {
        Flash,
    }
}
