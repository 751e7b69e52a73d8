using DORLATIX.Maps.Nodes;

namespace DORLATIX.Controls.DevX.Nodes
{
    /// <summary>
    /// Describes the item that was hit on the <see cref="NodeEditorDragPanel"/>.
    /// </summary>
    public class NodeHitInfo
    {
        /// <summary>
        /// Gets or sets the <see cref="Node"/> that the cursor is hovering over.
        /// </summary>
        public Node Node { get; set; }
        /// <summary>
        /// Gets or sets the input ID that the cursor is hovering over.
        /// </summary>
        public string NodeInputId { get; set; }
        /// <summary>
        /// True if the user is hovering over the output; false if they are hovering over an input.
        /// </summary>
        public bool HitOutput { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="NodeDisplayInfo"/> of the node that the cursor is hovering over.
        /// </summary>
        public NodeDisplayInfo DisplayInfo { get; set; }
    }
}
