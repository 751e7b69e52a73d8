using System.Collections.Generic;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A tune: its maps, one per map position, in position order.
    /// </summary>
    public class MapCollection : List<Map>
    {
    }
}
