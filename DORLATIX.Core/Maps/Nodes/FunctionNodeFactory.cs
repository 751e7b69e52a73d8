/*
 * Lists a library type's own public static methods once, at construction, and builds a
 * FunctionNode only for an item that is one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DORLATIX.Maps.Nodes
{
    /// <summary>
    /// Makes a <see cref="FunctionNode"/> for each public static method a function library type
    /// declares (property accessors excluded).
    /// </summary>
    public class FunctionNodeFactory : NodeFactory
    {
        public FunctionNodeFactory(Type functionLibrary)
        {
            // DeclaredOnly leaves out inherited statics; the IsSpecialName filter also drops
            // operator methods along with accessors.
            AvailableMethods = functionLibrary.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .Where(m => !m.IsSpecialName)
                .ToList();
        }

        public IEnumerable<MethodInfo> AvailableMethods { get; }

        public override bool TryCreateNode(object item, out Node node)
        {
            node = null;
            MethodInfo method = item as MethodInfo;
            // A non-MethodInfo item or a method outside the list returns false, leaving node null.
            if (method == null || !AvailableMethods.Contains(method))
                return false;
            node = new FunctionNode(method);
            return true;
        }
    }
}
