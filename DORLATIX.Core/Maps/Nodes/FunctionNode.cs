using System.ComponentModel;
using System.Reflection;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// A node calling a static method: one input per parameter (id and name are the parameter's
    /// name), and the method's result as output (none for a void method).
    /// </summary>
    public class FunctionNode : Node
    {
        public FunctionNode(MethodInfo method)
        {
            Method = method;
            foreach (ParameterInfo parameter in method.GetParameters())
                AddInput(parameter.Name, new NodeParameterInfo(parameter.Name, parameter.ParameterType));
            if (method.ReturnType != typeof(void))
                OutputInfo = new NodeParameterInfo("Result", method.ReturnType);
        }

        [Browsable(false)]
        public MethodInfo Method { get; }

        public override string DisplayString
        {
            get { return Method.Name; }
        }
    }
}
