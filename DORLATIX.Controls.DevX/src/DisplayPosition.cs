/*
 * Byte-sized enum of eight display placements, inside or outside various corners or centered,
 * numbered zero to seven.
 */
namespace DORLATIX.Controls.DevX
{
    public enum DisplayPosition : byte
    {
        OUT_BOTTOM_LEFT = 0,
        IN_BOTTOM_LEFT = 1,
        OUT_BOTTOM_RIGHT = 2,
        IN_BOTTOM_RIGHT = 3,
        OUT_TOP_LEFT = 4,
        IN_TOP_LEFT = 5,
        IN_CENTER = 6,
        IN_TOP_RIGHT = 7
    }
}
