// Stand-in for the Gigasoft ProEssentials charting library (not served here): the hot spot found under the mouse.
using Gigasoft.ProEssentials.Enums;

namespace Gigasoft.ProEssentials.Structs
{
    public struct HotSpotData
    {
        public HotSpotType Type;
    }
}
