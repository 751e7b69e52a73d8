using System;
using System.Collections.Generic;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// A node graph: its top-level nodes (those feeding no other node, or kept on their own), the
    /// factories that make new nodes, the context its nodes share, and the last error met in it.
    /// </summary>
    public class NodeSet
    {
        private static readonly Dictionary<Type, string> FriendlyNames = new Dictionary<Type, string>
        {
            { typeof(double), "num" },
            { typeof(float), "num" },
            { typeof(decimal), "num" },
            { typeof(int), "num" },
            { typeof(long), "num" },
            { typeof(bool), "bool" },
            { typeof(string), "text" },
        };

        public NodeContext Context { get; } = new NodeContext();

        public List<NodeFactory> Factories { get; } = new List<NodeFactory>();

        /// <summary>The top-level nodes; each one's inputs hang below it.</summary>
        public List<Node> Nodes { get; } = new List<Node>();

        /// <summary>The node where the last error arose, null when there is none.</summary>
        public Node LastErrorNode { get; set; }

        public Exception LastError { get; set; }

        /// <summary>Asks the factories in turn; the first that knows the item makes the node.</summary>
        public bool TryCreateNodeFor(object item, out Node node)
        {
            foreach (NodeFactory factory in Factories)
            {
                if (factory.TryCreateNode(item, out node))
                    return true;
            }
            node = null;
            return false;
        }

        /// <summary>
        /// Takes the node out of the graph: off the top level and off every input it feeds. The nodes
        /// that fed it stay in the graph, at the top level. Deleting a node no longer there changes
        /// nothing.
        /// </summary>
        public void DeleteNode(Node node)
        {
            Nodes.Remove(node);
            var visited = new HashSet<Node>();
            foreach (Node top in Nodes)
                Disconnect(top, node, visited);
            foreach (Node input in node.InputNodes)
            {
                if (!Nodes.Contains(input))
                    Nodes.Add(input);
            }
        }

        private static void Disconnect(Node from, Node node, HashSet<Node> visited)
        {
            if (!visited.Add(from))
                return;
            foreach (string id in from.GetInputIDs())
            {
                Node input = from.GetInputNode(id);
                if (input == node)
                    from.SetInputNode(id, null);
                else if (input != null)
                    Disconnect(input, node, visited);
            }
        }

        /// <summary>A short type name for labels ("num" for numbers), or null for a type without one.</summary>
        public static string GetFriendlyNameForType(Type type)
        {
            string name;
            return type != null && FriendlyNames.TryGetValue(type, out name) ? name : null;
        }
    }
}
