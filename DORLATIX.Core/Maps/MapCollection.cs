using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Maps
{
    /// <summary>
    /// A tune: its maps, one per map position, in position order.
    /// </summary>
    public class MapCollection : List<Map>
    {
        /// <summary>True when a unit the maps were read from keeps its map locked (it cannot be copied).</summary>
        public bool mapLocked;

        /// <summary>The map positions the tune has, in order.</summary>
        public IEnumerable<int> Positions => this.Select(m => m.Position);

        /// <summary>Every map of the tune.</summary>
        public IEnumerable<Map> All => this;

        /// <summary>The map at a map position (not a list index).</summary>
        public new Map this[int position] => this.First(m => m.Position == position);

        public int positionOf(Map map)
        {
            return map.Position;
        }
    }
}
