using System.Collections.Generic;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The tables of one map position of a tune.
    /// </summary>
    public class Map
    {
        public List<Table> Tables { get; } = new List<Table>();

        /// <summary>The map position (switchable map) this map is, as the unit numbers it.</summary>
        public int Position { get; set; }
    }
}
