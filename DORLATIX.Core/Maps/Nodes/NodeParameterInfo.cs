using System;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// Describes one input or the output of a <see cref="Node"/>: the name shown beside its
    /// connector and the type of value that passes through it.
    /// </summary>
    public class NodeParameterInfo
    {
        public NodeParameterInfo(string displayName, Type paramType)
        {
            DisplayName = displayName;
            ParamType = paramType;
        }

        public string DisplayName { get; }

        /// <summary>Null when the type is known only once the value is read (a variable reference).</summary>
        public Type ParamType { get; }
    }
}
