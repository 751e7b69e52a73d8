using System.Drawing;
using DORLATIX.Maps.Nodes;

namespace DORLATIX.Controls.DevX.Nodes
{
    /// <summary>
    /// Defines a method for rendering a <see cref="Node"/> type.
    /// </summary>
    public abstract class NodeRenderer
    {
        /// <summary>
        /// Determines whether this renderer can draw the specified <see cref="Node"/>.
        /// </summary>
        public abstract bool CanRenderNode(Node node);

        /// <summary>
        /// Renders the node on the target graphics.
        /// </summary>
        public abstract void RenderNode(NodeDisplayInfo nodeInfo, Graphics g, bool selected);


    }
}
