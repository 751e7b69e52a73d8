namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// What the nodes of one <see cref="NodeSet"/> share and are read against: the set hands it to
    /// the variable references made for it.
    /// </summary>
    public class NodeContext
    {
    }
}
