using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// One box of a node graph: named inputs, each fed by the output of another node, and at most
    /// one output. Inputs keep the order in which the node declares them.
    /// </summary>
    public abstract class Node
    {
        private readonly List<string> inputIds = new List<string>();
        private readonly Dictionary<string, NodeParameterInfo> inputInfos = new Dictionary<string, NodeParameterInfo>();
        private readonly Dictionary<string, Node> inputNodes = new Dictionary<string, Node>();

        /// <summary>The name shown as the node's title.</summary>
        public abstract string DisplayString { get; }

        /// <summary>The node's output, or null for a node that gives no value.</summary>
        [Browsable(false)]
        public NodeParameterInfo OutputInfo { get; protected set; }

        /// <summary>The nodes connected to this node's inputs, in input order; unset inputs are skipped.</summary>
        [Browsable(false)]
        public IEnumerable<Node> InputNodes
        {
            get { return inputIds.Select(id => inputNodes[id]).Where(n => n != null); }
        }

        protected void AddInput(string id, NodeParameterInfo info)
        {
            inputIds.Add(id);
            inputInfos.Add(id, info);
            inputNodes.Add(id, null);
        }

        public IEnumerable<string> GetInputIDs()
        {
            return inputIds;
        }

        /// <summary>Null for an id the node does not have.</summary>
        public NodeParameterInfo GetInputInfo(string id)
        {
            NodeParameterInfo info;
            return inputInfos.TryGetValue(id, out info) ? info : null;
        }

        /// <summary>The node feeding the input, or null when it is unset or the id is unknown.</summary>
        public Node GetInputNode(string id)
        {
            Node node;
            return inputNodes.TryGetValue(id, out node) ? node : null;
        }

        /// <summary>
        /// True when the input exists and a value of <paramref name="type"/> can be passed to it. A
        /// null type (known only when read) is taken by any input.
        /// </summary>
        public bool CanAcceptAsInput(string id, Type type)
        {
            NodeParameterInfo info = GetInputInfo(id);
            if (info == null)
                return false;
            return type == null || info.ParamType == null || info.ParamType.IsAssignableFrom(type);
        }

        /// <summary>
        /// Connects <paramref name="node"/>'s output to the input, or unsets the input when it is
        /// null. Refused (false, nothing changed) for an unknown id, a node without output, an output
        /// the input cannot accept, and a node that is this one or is fed by it, since the graph
        /// must stay free of loops.
        /// </summary>
        public bool SetInputNode(string id, Node node)
        {
            if (!inputNodes.ContainsKey(id))
                return false;
            if (node != null)
            {
                if (node.OutputInfo == null || !CanAcceptAsInput(id, node.OutputInfo.ParamType))
                    return false;
                if (node == this || node.IsFedBy(this))
                    return false;
            }
            inputNodes[id] = node;
            return true;
        }

        private bool IsFedBy(Node node)
        {
            foreach (Node input in InputNodes)
            {
                if (input == node || input.IsFedBy(node))
                    return true;
            }
            return false;
        }
    }
}
