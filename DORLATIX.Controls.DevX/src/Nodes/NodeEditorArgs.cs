using System;
using DORLATIX.Maps.Nodes;
using System.Drawing;

namespace DORLATIX.Controls.DevX.Nodes
{
    /// <summary>
    /// Contains information for the <see cref="NodeEditorDragPanel.NodeDrag"/> and <see cref="NodeEditorDragPanel.OutputDrag"/> events.
    /// </summary>
    public class ItemDraggedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the <see cref="Node"/> that is being dragged.
        /// </summary>
        public Node ApplicableNode { get; set; }
        /// <summary>
        /// Gets or sets the area where the node can fit in the NodeEditorDragPanel.
        /// </summary>
        public Rectangle DragArea { get; set; }
    }

    /// <summary>
    /// Contains information for the <see cref="NodeEditorDragPanel.NodeDoubleClicked"/>, <see cref="NodeEditorDragPanel.NodeClicked"/>, and <see cref="NodeEditorDragPanel.NodeMovedOver"/> events.
    /// </summary>
    public class NodeHitInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="NodeHitInfo"/> for the event args.
        /// </summary>
        public NodeHitInfo HitInfo { get; private set; }

        /// <summary>
        /// Constructs a new instance intialized with the specified Hit Info.
        /// </summary>
        public NodeHitInfoEventArgs(NodeHitInfo hitInfo)
        {
            // The hit info is stored as given and cannot be replaced later. For double-clicks the
            // panel raises the event only after a hit, so Node is never null there.
            HitInfo = hitInfo;
        }
    }
}
