namespace DORLATIX.Maps.Nodes
{
    /// <summary>Makes nodes of a <see cref="NodeSet"/> from items the user picks (functions, ...).</summary>
    public abstract class NodeFactory
    {
        /// <summary>False, with a null node, for an item this factory does not make nodes of.</summary>
        public abstract bool TryCreateNode(object item, out Node node);
    }
}
