using System;
using System.ComponentModel;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// A node without inputs whose output is a variable (a channel or a table) named in the set's
    /// context.
    /// </summary>
    public class VariableReferenceNode : Node
    {
        /// <param name="variableType">The variable's type, or null when it is known only once read.</param>
        public VariableReferenceNode(Type variableType, string variableName, NodeContext context)
        {
            VariableName = variableName;
            Context = context;
            OutputInfo = new NodeParameterInfo("Value", variableType);
        }

        public string VariableName { get; set; }

        [Browsable(false)]
        public NodeContext Context { get; }

        public override string DisplayString
        {
            get { return VariableName; }
        }
    }
}
