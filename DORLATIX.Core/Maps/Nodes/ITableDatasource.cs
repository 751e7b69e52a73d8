using System.Collections.Generic;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>The tables a node graph may reference, by id, with the name shown for each.</summary>
    public interface ITableDatasource
    {
        IEnumerable<string> GetAvailableTableIDs();

        string GetTableDisplayName(string tableId);
    }
}
