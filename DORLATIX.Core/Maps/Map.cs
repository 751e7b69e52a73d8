using System.Collections.Generic;

namespace DORLATIX.Maps
{
    /// <summary>
    /// The tables of one map position of a tune.
    /// </summary>
    public class Map
    {
        public List<Table2D> Tables { get; } = new List<Table2D>();
    }
}
