/*
 * Shows a graph of nodes on a panel, places them on a grid, draws each node and the curves that
 * join inputs to outputs, and lets the user move nodes or rewire inputs with the mouse. Each
 * node's rectangle lives in NodeLocations: AutoLayout fills it by walking inputs depth first,
 * painting adds a fallback entry for any node still unplaced, and hit testing, dragging and size
 * reporting all read from it. A press stores its hit info, the first mouse move turns that into
 * either a node move or a connection drag, and release attaches the dragged node to an input if
 * that input accepts its output type. Nodes that end up detached are added to the root list of the
 * NodeSet, and nodes that get attached are removed from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Maps.Nodes;
using DevExpress.Utils;

namespace DORLATIX.Controls.DevX.Nodes
{
    /// <summary>
    /// A panel that can handle dragging and dropping of <see cref="Node"/> definitions.
    /// </summary>
    public class NodeEditorDragPanel : XtraUserControl
    {
        /// <summary>
        /// Backing field for SelectedNode; write through the property so SelectedNodeChanged is
        /// raised.
        /// </summary>
        private Node _SelectedNode;
        /// <summary>
        /// Width-2 pen used for the connection curves and the input slot outlines; Dispose releases
        /// it.
        /// </summary>
        private Pen linePen = new Pen(DefaultLineColor, 2);
        /// <summary>
        /// Node whose output is being dragged toward an input. While it is non-null, MouseMove runs
        /// in connect mode and Paint draws a live curve to the cursor. MouseDown, MouseUp and the
        /// Nodes setter clear it.
        /// </summary>
        private Node draggingFromNode;
        /// <summary>
        /// Hit captured at mouse down. The first MouseMove reads it and then sets it to null, so
        /// each press chooses its drag mode only once.
        /// </summary>
        private NodeHitInfo mouseDownHitInfo;
        /// <summary>
        /// Last size passed on through PreferredSizeChanged. PreferredSize also uses it as a floor,
        /// so the reported size can grow but never shrinks.
        /// </summary>
        private Size _LastPreferredSize = Size.Empty;
        /// <summary>
        /// True from MouseDown until MouseUp; it decides whether MouseMove drags or only hovers.
        /// </summary>
        private bool mouseDown;
        /// <summary>
        /// Custom renderers, checked in the order they were added; the first one that accepts a
        /// node draws it.
        /// </summary>
        private readonly List<NodeRenderer> Renderers = new List<NodeRenderer>();

        /// <summary>
        /// Screen rectangle for every placed node, root or input. Paint, hit testing and
        /// PreferredSize read it, so an unplaced node cannot be clicked and adds nothing to the
        /// size.
        /// </summary>
        private readonly Dictionary<Node, NodeDisplayInfo> NodeLocations = new Dictionary<Node, NodeDisplayInfo>();
        private NodeSet _Nodes;
        private System.ComponentModel.IContainer components;
        private ToolTipController toolTipController1;

        /// <summary>
        /// Creates a new instance of the <see cref="NodeEditorDragPanel"/>.
        /// </summary>
        public NodeEditorDragPanel()
        {
            // Runs first so the mouse and paint handlers are wired before anything else happens.
            InitializeComponent();
            // The default renderer is built from the font current at construction. If it is set to
            // null later, Paint draws nothing, custom renderers included.
            this.DefaultNodeRenderer = new DefaultNodeRenderer(this.Font);
            this.BackColor = DefaultPanelBackgroundColor;
        }

        /// <summary>
        /// Raised when an attempt is made to select a node.
        /// </summary>
        public event EventHandler SelectedNodeChanged;

        /// <summary>
        /// Raised after a Size mutation that may have effected the <see cref="PreferredSize"/> property.
        /// <remarks>
        /// This event may not be raised if the panel is unable to compute a change in the <see cref="PreferredSize"/>.
        /// </remarks>
        /// </summary>
        public event EventHandler PreferredSizeChanged;

        /// <summary>
        /// Raised when the user double-clicks a <see cref="Node"/> on the panel.
        /// </summary>
        public event NodeHitInfoEventHandler NodeDoubleClicked;

        /// <summary>
        /// Raised when the user single-clicks a <see cref="Node"/> on the panel.
        /// </summary>
        public event NodeHitInfoEventHandler NodeClicked;

        /// <summary>
        /// Raised when the user moves the mouse over a <see cref="Node"/> on the panel when not dragging.
        /// </summary>
        public event NodeHitInfoEventHandler NodeMovedOver;

        /// <summary>
        /// Invoked after a mutation that might effect the preferred size.
        /// </summary>
        private void OnSizeMayHaveChanged()
        {
            // The handler is copied to a local so the null check and the call use the same
            // delegate.
            var sizechanged = this.PreferredSizeChanged;
            if (sizechanged != null)
            {
                // The size is computed and remembered only when someone listens, and the event
                // fires only when width or height differ from the last reported size.
                var newSize = this.PreferredSize;
                if (_LastPreferredSize != newSize)
                {
                    _LastPreferredSize = newSize;
                    sizechanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised when a node is dragged to a new location.
        /// </summary>
        public event ItemDraggedEventHandler NodeDrag;
        /// <summary>
        /// Raised when an output node is dragged to a new location.
        /// </summary>
        public event ItemDraggedEventHandler OutputDrag;

        /// <summary>
        /// Gets or sets the <see cref="NodeSet"/> to be visualized.
        /// </summary>
        [Browsable(false)]
        public NodeSet Nodes
        {
            get
            {
                return _Nodes;
            }
            set
            {
                // Replacing the set drops all positions, drag state and the selection (which can
                // raise SelectedNodeChanged), then lays out the new nodes from scratch.
                _Nodes = value;
                NodeLocations.Clear();
                draggingFromNode = null;
                SelectedNode = null;
                AutoLayout();
            }
        }

        /// <summary>
        /// Recommended preferred size.
        /// </summary>
        public Size PreferredSize
        {
            get
            {
                // The union starts from Rectangle.Empty at the origin, so the bounds always
                // include (0,0) and measure from the panel's top-left corner.
                var bounds = Rectangle.Empty;
                foreach (var nodeDisplayInfo in NodeLocations.Values)
                    bounds = Rectangle.Union(bounds, nodeDisplayInfo.NodeDimensions);
                // Padding is added on the right and bottom only. For instance, nodes reaching
                // x=250 with a padding width of 20 give a width of 270.
                bounds = Rectangle.FromLTRB(
                    bounds.Left,
                    bounds.Top,
                    bounds.Right + NodeDisplayInfo.NodePadding.Width,
                    bounds.Bottom + NodeDisplayInfo.NodePadding.Height
                    );
                // Width and height are each raised to at least the last reported value, which
                // keeps the size from shrinking.
                if (bounds.Width < _LastPreferredSize.Width)
                {
                    bounds = new Rectangle(bounds.X, bounds.Y, _LastPreferredSize.Width, bounds.Height);
                }
                if (bounds.Height < _LastPreferredSize.Height)
                {
                    bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, _LastPreferredSize.Height);
                }
                return bounds.Size;
            }
        }

        /// <summary>
        /// Gets the default <see cref="NodeRenderer"/> that this panel constructs.
        /// </summary>
        public NodeRenderer DefaultNodeRenderer { get; set; }

        /// <summary>
        /// Adds a new <see cref="NodeRenderer"/> definition to the panel.
        /// </summary>
        public void AddRenderer(NodeRenderer renderer)
        {
            // Order matters: PaintNode uses the first renderer whose CanRenderNode returns true.
            Renderers.Add(renderer);
        }

        /// <summary>
        /// Automatically moves all nodes to a position based on trace.
        /// </summary>
        public void AutoLayout()
        {
            // Every position is discarded, including ones the user dragged, and each root is
            // placed again.
            NodeLocations.Clear();
           
            if (this.Nodes != null)
            {
                foreach (var node in this.Nodes.Nodes)
                {
                    // Each root lays out its inputs first. An input shared by several nodes is
                    // placed only once, on first reach.
                    LayoutNode(node);
                }

                // Raised only when a node set exists; with no nodes the stored positions are
                // simply left empty.
                OnSizeMayHaveChanged();
            }
        }

        /// <summary>
        /// Places a node after its inputs, depth first, and returns its display info, including an
        /// existing entry when the node is already placed. A null node gives null.
        /// </summary>
        private NodeDisplayInfo LayoutNode(Node node)
        {
            NodeDisplayInfo displayInfo = null;
            if (node != null)
            {
                // Collects the combined rectangle of all input nodes so the node can be lined up
                // with its inputs.
                Rectangle preceedingBounds = Rectangle.Empty;
                foreach (var inputNode in node.InputNodes)
                {
                    var dInfo = LayoutNode(inputNode);
                    // Writes a diagnostic line to the console for each input that is laid out.
                    Console.WriteLine("Laid out node: {0} : {1}", inputNode.DisplayString, dInfo.NodeDimensions.IsEmpty ? "Empty" : "Dimensions");
                    if (preceedingBounds.IsEmpty)
                        preceedingBounds = dInfo.NodeDimensions;
                    else
                        preceedingBounds = Rectangle.Union(preceedingBounds, dInfo.NodeDimensions);
                }

                // An existing entry is kept, so a node reached twice keeps its first position.
                if (!NodeLocations.ContainsKey(node))
                {
                    // The column is the length of the longest input chain under the node: a node
                    // with no inputs goes in column 0, a node fed only by such nodes in column 1,
                    // and so on.
                    int maxInputCount = GetMaxPreceedingNodeCount(node);
                    // Starting at row -1 makes GetNextGridDown test row 0 first, so the node lands
                    // in the first free row of its column.
                    Point grid = new Point(maxInputCount, -1);
                    grid = GetNextGridDown(grid.X, grid.Y);
                    if (!preceedingBounds.IsEmpty)
                    {
                        // When the node has inputs, the row starts at the grid row that
                        // GridAtPoint gives for the inputs' top-left corner, then moves down one
                        // row at a time until the cell is free.
                        var preceedingGrid = GridAtPoint(preceedingBounds.Left + 1, preceedingBounds.Top + 1);
                        grid = new Point(grid.X, preceedingGrid.Y);
                        while (IsGridOccupied(grid.X, grid.Y))
                        {
                            grid = new Point(grid.X, grid.Y + 1);
                        }
                    }
                    var gridRect = GetGridRect(grid.X, grid.Y);

                    // The node is centred in its cell. For example, a node 100 wide in a cell 140
                    // wide (padding 20 on each side) gets a left offset of 70 - 50 = 20.
                    displayInfo = new NodeDisplayInfo(node, new Rectangle(gridRect.Left + (gridRect.Width / 2 - NodeDisplayInfo.NodeSize.Width / 2), gridRect.Top + (gridRect.Height / 2 - NodeDisplayInfo.NodeSize.Height / 2), NodeDisplayInfo.NodeSize.Width, NodeDisplayInfo.NodeSize.Height));
                    NodeLocations.Add(node, displayInfo);
                }
                else
                {
                    displayInfo = NodeLocations[node];
                }
            }

            return displayInfo;
        }

        /// <summary>
        /// Counts one level when the node has any inputs, plus the deepest count among its inputs.
        /// For A &lt;- B &lt;- C, C gives 0, B gives 1, A gives 2.
        /// </summary>
        private int GetMaxPreceedingNodeCount(Node node)
        {
            int count = 0;
            if (node.InputNodes.Count() > 0)
                count += 1;

            int maxCount = 0;
            foreach (var inputNode in node.InputNodes)
            {
                int iCount = GetMaxPreceedingNodeCount(inputNode);
                if (iCount > maxCount)
                    maxCount = iCount;
            }

            return count + maxCount;
        }

        /// <summary>
        /// Cells are a node size plus two paddings wide and tall, shifted by one padding. With
        /// width 100 and padding 20, cell 1 starts at x = 1*140 + 20 = 160 and is 140 wide.
        /// </summary>
        private Rectangle GetGridRect(int x, int y)
        {
            return new Rectangle(x * (NodeDisplayInfo.NodeSize.Width + NodeDisplayInfo.NodePadding.Width * 2) + NodeDisplayInfo.NodePadding.Width,
                y * (NodeDisplayInfo.NodeSize.Height + NodeDisplayInfo.NodePadding.Height * 2) + NodeDisplayInfo.NodePadding.Height, 
                NodeDisplayInfo.NodeSize.Width + NodeDisplayInfo.NodePadding.Width * 2, NodeDisplayInfo.NodeSize.Height + NodeDisplayInfo.NodePadding.Height * 2);
        }

        /// <summary>
        /// Maps a pixel point to cell indices by integer division with a step of the node size plus
        /// three paddings; division truncates toward zero.
        /// </summary>
        private Point GridAtPoint(int x, int y)
        {
            var gridX = x / (NodeDisplayInfo.NodeSize.Width + NodeDisplayInfo.NodePadding.Width*2 + NodeDisplayInfo.NodePadding.Width);
            var gridY = y / (NodeDisplayInfo.NodeSize.Height + NodeDisplayInfo.NodePadding.Height*2 + NodeDisplayInfo.NodePadding.Height);
            return new Point(gridX, gridY);
        }


        /// <summary>
        /// A cell counts as occupied when any placed node's rectangle overlaps it. Every call scans
        /// all placed nodes.
        /// </summary>
        private bool IsGridOccupied(int x, int y)
        {
            var rect = GetGridRect(x, y);
            bool occupied = false;
            foreach (var info in NodeLocations.Values)
            {
                if (rect.IntersectsWith(info.NodeDimensions) || rect == info.NodeDimensions)
                {
                    occupied = true;
                    break;
                }
            }


            return occupied;
        }

        /// <summary>
        /// The row is increased before the first test, so the starting row is never returned; the
        /// result is the first free row below it. Since only a finite number of nodes is placed, a
        /// free row is always found.
        /// </summary>
        private Point GetNextGridDown(int x, int y)
        {
            bool occupied = true;
            while (occupied)
            {
                occupied = IsGridOccupied(x, ++y);
            }
            return new Point(x, y);
        }

        /// <summary>
        /// The same search as GetNextGridDown, moving along the columns of one row.
        /// </summary>
        private Point GetNextGridRight(int x, int y)
        {
            bool occupied = true;
            while (occupied)
            {
                occupied = IsGridOccupied(++x, y);
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Sets the dimensions of the node.
        /// If the dimensions have not previously been layed out, they will be.
        /// </summary>
        public void SetNodeDimensions(Node node, Rectangle dimensions)
        {
            // An existing NodeDisplayInfo is changed in place, so any hit info that holds it sees
            // the new rectangle. Otherwise a new entry is added. No repaint is requested here.
            NodeDisplayInfo displayInfo;
            if (NodeLocations.TryGetValue(node, out displayInfo))
            {
                displayInfo.NodeDimensions = dimensions;
            }
            else
            {
                displayInfo = new NodeDisplayInfo(node, dimensions);
                NodeLocations.Add(node, displayInfo);
            }
            OnSizeMayHaveChanged();
        }

        /// <summary>
        /// Draws a node, then its connected inputs recursively, so one call per root paints the
        /// whole tree below it.
        /// </summary>
        void PaintNode(PaintEventArgs e, Node node)
        {
            if (node != null)
            {
                NodeDisplayInfo displayInfo;
                // A node with no position is given a fallback rectangle at (10,10) and stored.
                // This way PaintNodeAssociations and hit testing can look it up later in the same
                // paint.
                if (!NodeLocations.TryGetValue(node, out displayInfo))
                {
                    displayInfo = new NodeDisplayInfo(node, new Rectangle(10, 10, NodeDisplayInfo.NodeSize.Width, NodeDisplayInfo.NodeSize.Height));
                    NodeLocations.Add(node, displayInfo);
                }

                // A custom renderer is used when one accepts the node; otherwise the default
                // renderer draws it, with the selection flag passed in.
                NodeRenderer renderer = Renderers.FirstOrDefault(r => r.CanRenderNode(node));

                (renderer ?? this.DefaultNodeRenderer).RenderNode(displayInfo, e.Graphics, node == SelectedNode);

                // The node tied to the set's last error gets a crimson frame 2 pixels outside its
                // rectangle, with a label 3 pixels above it. The label sits on a WhiteSmoke
                // backing inflated by 2 and has a crimson line down its left edge.
                if (node == this.Nodes.LastErrorNode)
                {
                    var nInfo = Rectangle.Inflate(NodeLocations[node].NodeDimensions, 2,2);
                    e.Graphics.DrawRectangle(Pens.Crimson, nInfo);
                    var text = "Error (Hover for details)";
                    var emSize = e.Graphics.MeasureString(text, this.Font);
                    RectangleF errorLabel = new RectangleF(nInfo.Left, nInfo.Top - emSize.Height - 3, emSize.Width, emSize.Height);
                    var errorLabelBufferInfo = RectangleF.Inflate(errorLabel, 2,2);
                    e.Graphics.FillRectangle(Brushes.WhiteSmoke, errorLabelBufferInfo);
                    e.Graphics.DrawString(text, this.Font, Brushes.Crimson, errorLabel);
                    e.Graphics.DrawLine(Pens.Crimson, errorLabelBufferInfo.Left, errorLabelBufferInfo.Bottom, errorLabelBufferInfo.Left, errorLabelBufferInfo.Top);

                }

                // Input slots with no node connected are skipped; only connected inputs are
                // painted.
                foreach (var inputId in node.GetInputIDs())
                {
                    var inputNode = node.GetInputNode(inputId);
                    if (inputNode != null)
                        PaintNode(e, inputNode);
                }

            }
        }

        /// <summary>
        /// Paints the node assocations, and all descendants.
        /// </summary>
        public void PaintNodeAssociations(PaintEventArgs e, Node node)
        {
            // Draws a curve from each connected input slot of the node to the centre of the input
            // node's output area, then repeats for that input's own inputs.
            if (node != null)
            {
                foreach (var inputId in node.GetInputIDs())
                {
                    var inputNode = node.GetInputNode(inputId);
                    if (inputNode != null)
                    {
                        // The dictionary indexers throw for unplaced nodes. Paint calls this only
                        // after PaintNode has stored a position for every reachable node.
                        var inputNodeInfo = NodeLocations[inputNode];
                        var nodeInfo = NodeLocations[node];
                        Rectangle sourceRectangle;
                        // A curve and outline are drawn only for slots whose rectangle is known.
                        // The recursion below runs either way.
                        if (nodeInfo.NodeInputDimensions.TryGetValue(inputId, out sourceRectangle))
                        {
                            Point start = CenterPoint(sourceRectangle);
                            Point end = CenterPoint(inputNodeInfo.NodeOutputDimensions);
                            DrawBezierBetween(e.Graphics, linePen, start, end);
                            // Inflating by 0,0 leaves the slot rectangle unchanged; the slot is
                            // outlined with corner radius 2.
                            e.Graphics.DrawRoundedRectangle(linePen, Rectangle.Inflate(nodeInfo.NodeInputDimensions[inputId], 0, 0), 2);
                        }
                        PaintNodeAssociations(e, inputNode);
                    }
                }

            }
        }

        /// <summary>
        /// The draw event handler.
        /// </summary>
        void NodeEditorControl_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn in the designer or when no node set is assigned.
            if (!this.DesignMode && this.Nodes != null)
            {
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Every node is painted before any connection, so curves are drawn over the nodes
                // and every lookup in PaintNodeAssociations finds a position.
                if (this.DefaultNodeRenderer != null)
                {

                    foreach (var node in this.Nodes.Nodes)
                        PaintNode(e, node);

                    foreach (var node in this.Nodes.Nodes)
                        PaintNodeAssociations(e, node);

                    // Draw a line from the draggingFromNode if necessary
                    if (draggingFromNode != null)
                    {
                        // The live curve ends at the current cursor position, read from
                        // Control.MousePosition and converted to panel coordinates.
                        NodeDisplayInfo draggingNodeInfo = NodeLocations[draggingFromNode];
                        Point start = this.PointToClient(Control.MousePosition);
                        Point end = CenterPoint(draggingNodeInfo.NodeOutputDimensions);
                        DrawBezierBetween(e.Graphics, linePen, start, end);
                    }
                }
            }
        }

        /// <summary>
        /// The curve runs from centerFrom to centerTo, with its control points a third of the way
        /// across at each end's height, which gives a horizontal S. From (0,0) to (90,60), the
        /// control points are (60,0) and (30,60).
        /// </summary>
        private static void DrawBezierBetween(Graphics g, Pen pen, Point centerTo, Point centerFrom)
        {
            g.DrawBezier(pen, centerFrom, new Point(centerTo.X - (centerTo.X - centerFrom.X) / 3, centerFrom.Y), new Point(centerFrom.X + (centerTo.X - centerFrom.X) / 3, centerTo.Y), centerTo);
        }

        private static Point CenterPoint(Rectangle rect)
        {
            // Uses integer division: a rectangle at (10,10) of size 25x15 gives (22,17).
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// Determines the item to be hit from the mouse X and Y
        /// </summary>
        public NodeHitInfo CalcHitInfo(int x, int y)
        {
            // Always returns an object; Node stays null when the point misses every node. When
            // nodes overlap, the first in dictionary order wins, which is not necessarily the one
            // painted on top.
            NodeHitInfo hitInfo = new NodeHitInfo();
            foreach (Node n in NodeLocations.Keys)
            {

                NodeDisplayInfo nodeInfo = NodeLocations[n];
                if (nodeInfo.NodeDimensions.Contains(x, y))
                {
                    hitInfo.Node = n;
                    hitInfo.DisplayInfo = nodeInfo;

                    //Determine if hit on input
                    foreach (string inputId in nodeInfo.NodeInputDimensions.Keys)
                    {
                        // The first input slot containing the point is recorded.
                        if (nodeInfo.NodeInputDimensions[inputId].Contains(x, y))
                        {
                            hitInfo.NodeInputId = inputId;
                            break;
                        }
                    }

                    // The output is tested separately, so a point inside both an input slot and
                    // the output sets both fields. MouseMove checks HitOutput first.
                    if (nodeInfo.NodeOutputDimensions.Contains(x, y))
                    {
                        hitInfo.HitOutput = true;
                    }
                    break;
                }
            }
            return hitInfo;
        }

        void NodeEditorControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Any button press selects the node under the cursor, or clears the selection on empty
            // space. It also cancels any connection drag and keeps the hit for the next MouseMove
            // to act on.
            NodeHitInfo hitInfo = CalcHitInfo(e.X, e.Y);
            draggingFromNode = null;
            this.SelectedNode = hitInfo.Node;
            mouseDownHitInfo = hitInfo;
            mouseDown = true;
            Invalidate();
        }

        void NodeEditorControl_MouseMove(object sender, MouseEventArgs e)
        {

            // The first move after a press picks the mode: a hit on the output starts a connection
            // drag from that node; a hit on a connected input unplugs that input and drags it;
            // anywhere else on the node starts moving the node.
            if (mouseDownHitInfo != null)
            {
                if (mouseDownHitInfo.Node != null)
                {
                    if (mouseDownHitInfo.HitOutput)
                    {
                        draggingFromNode = mouseDownHitInfo.Node;
                    }
                    else if (mouseDownHitInfo.NodeInputId != null && mouseDownHitInfo.Node.GetInputNode(mouseDownHitInfo.NodeInputId) != null)
                    {
                        var inputNode = mouseDownHitInfo.Node.GetInputNode(mouseDownHitInfo.NodeInputId);
                        // The node is moved to the root list only if SetInputNode reports success,
                        // so it stays visible and can be dropped somewhere else.
                        if (mouseDownHitInfo.Node.SetInputNode(mouseDownHitInfo.NodeInputId, null))
                        {
                            draggingFromNode = inputNode;
                            this.Nodes.Nodes.Add(draggingFromNode);
                        }
                    }
                    else
                    {
                        mouseDownHitInfo.DisplayInfo.BeginDrag(e.X, e.Y);
                    }
                }
                mouseDownHitInfo = null;
            }

            if (mouseDown)
            {
                // While pressed with a selected node, either the node follows the cursor or, in
                // connect mode, the hint and cursor show whether the target under the cursor can
                // accept the dragged node.
                if (SelectedNode != null)
                {
                    if (draggingFromNode == null)
                    {
                        this.Cursor = Cursors.SizeAll;
                        NodeLocations[this.SelectedNode].DragTo(e.X, e.Y);
                        // A size check runs only when the moved node, plus padding, reaches past
                        // the panel's right or bottom edge.
                        if (NodeLocations[SelectedNode].NodeDimensions.Right + NodeDisplayInfo.NodePadding.Width > this.Width ||
                            NodeLocations[SelectedNode].NodeDimensions.Bottom + NodeDisplayInfo.NodePadding.Height > this.Height)
                            this.OnSizeMayHaveChanged();

                        ItemDraggedEventHandler d = this.NodeDrag;
                        if (d != null)
                        {
                            // NodeDrag reports the node's rectangle grown by the padding on each
                            // side.
                            var applicableArea = Rectangle.Inflate(NodeLocations[SelectedNode].NodeDimensions, NodeDisplayInfo.NodePadding.Width, NodeDisplayInfo.NodePadding.Height);
                            d(this, new ItemDraggedEventArgs { ApplicableNode = SelectedNode, DragArea = applicableArea });
                        }
                    }
                    else
                    {
                        NodeHitInfo hitInfo = CalcHitInfo(e.X, e.Y);
                        if (hitInfo.Node != null)
                        {
                            if (hitInfo.NodeInputId != null)
                            {
                                var type = draggingFromNode.OutputInfo.ParamType;
                                // The cursor shows a cross when the target input accepts the
                                // dragged node's output type; otherwise the hint names the input
                                // that refuses it.
                                if (hitInfo.Node.CanAcceptAsInput(hitInfo.NodeInputId, type))
                                {
                                    this.Cursor = Cursors.Cross;

                                    var tipText = string.Format("Release to set {0} as an input to {1}",
                                        draggingFromNode.DisplayString,
                                        hitInfo.Node.DisplayString);


                                    toolTipController1.ShowHint(tipText, this.PointToScreen(e.Location));
                                }
                                else
                                {
                                    var text = "{1} cannot accept {0} as the '{2}' input.";
                                    var tipText = string.Format(text,
                                        draggingFromNode.DisplayString,
                                        hitInfo.Node.DisplayString,
                                        hitInfo.Node.GetInputInfo(hitInfo.NodeInputId).DisplayName);

                                    toolTipController1.ShowHint(tipText, this.PointToScreen(e.Location));
                                    this.Cursor = Cursors.No;
                                }
                            }
                            else if (hitInfo.HitOutput)
                            {
                                toolTipController1.ShowHint("You may not attach an output to another output.\r\nPlease select an input node.", this.PointToScreen(e.Location));
                                this.Cursor = Cursors.No;
                            }
                            else
                            {
                                toolTipController1.ShowHint("Hover over an input to attach nodes.", this.PointToScreen(e.Location));
                                this.Cursor = Cursors.Hand;
                            }
                        }
                        else
                        {
                            toolTipController1.HideHint();
                            this.Cursor = Cursors.Hand;
                        }

                    }
                }
                else
                {
                    // Pressing on empty space shows no hint and a default cursor.
                    toolTipController1.HideHint();
                    Cursor = Cursors.Default;
                }
            }
            else
            {
                NodeHitInfo hitInfo = CalcHitInfo(e.X, e.Y);

                bool hideHint = false;
                // The check that LastErrorNode is not null stops a miss (hit Node null) from
                // matching when there is no error node.
                if (this.Nodes != null && hitInfo.Node == this.Nodes.LastErrorNode && this.Nodes.LastErrorNode != null)
                {
                    toolTipController1.ShowHint(this.Nodes.LastError.Message, this.PointToScreen(e.Location));
                }
                else
                {
                    hideHint = true;
                }
                if (hitInfo.Node != null)
                {
                    // While hovering, the cursor is a hand over inputs and outputs and the move
                    // cursor over the rest of a node.
                    if (hitInfo.NodeInputId != null || hitInfo.HitOutput)
                    {
                        this.Cursor = Cursors.Hand;
                        if (hideHint)
                            toolTipController1.HideHint();
                    }
                    else
                    {
                        this.Cursor = Cursors.SizeAll;
                        if (hideHint)
                            toolTipController1.HideHint();
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    if (hideHint)
                        toolTipController1.HideHint();
                }

            }
            // The panel repaints on every move so the live connection curve follows the cursor.
            Invalidate();
        }

        void NodeEditorControl_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
            mouseDownHitInfo = null;

            if (draggingFromNode != null)
            {
                NodeHitInfo hitInfo = CalcHitInfo(e.X, e.Y);
                // A connection is made only when the drop lands on an input slot of a different
                // node.
                if (hitInfo.Node != null && draggingFromNode != hitInfo.Node && hitInfo.NodeInputId != null)
                {
                    Type type = draggingFromNode.OutputInfo.ParamType;
                    if (hitInfo.Node.CanAcceptAsInput(hitInfo.NodeInputId, type))
                    {
                        // The node already plugged into that input is saved before it is replaced.
                        var orphan = hitInfo.Node.GetInputNode(hitInfo.NodeInputId);
                        if (hitInfo.Node.SetInputNode(hitInfo.NodeInputId, draggingFromNode))
                        {
                            // Transfer ownership and maintain a parent relationship where necessary.
                            this.Nodes.Nodes.Remove(draggingFromNode);
                            // The replaced node goes back to the root list so it stays visible.
                            // The dragged node leaves the root list because it is now reached
                            // through its new parent.
                            if (orphan != null)
                                this.Nodes.Nodes.Add(orphan);
                        }
                    }
                }
            }
            // Connect mode always ends on release. A node that was not attached stays where it is,
            // including as a root if it was unplugged.
            draggingFromNode = null;
            OnSizeMayHaveChanged();
            Invalidate();
        }

        internal void RemoveNode(Node node)
        {
            // The node is deleted from the set, its position is dropped, and the selection is
            // cleared if it was selected, which raises SelectedNodeChanged.
            Nodes.DeleteNode(node);
            NodeLocations.Remove(node);
            if (node == SelectedNode)
                SelectedNode = null;
            OnSizeMayHaveChanged();
            Invalidate();
        }

        private void NodeEditorDragPanel_DoubleClick(object sender, EventArgs e)
        {
            var dblClicked = this.NodeDoubleClicked;
            if (dblClicked != null)
            {
                // DoubleClick carries no coordinates, so the hit test uses the current mouse
                // position, and the event is raised only when that position is over a node.
                var hitpoint = this.PointToClient(Control.MousePosition);
                var hitInfo = CalcHitInfo(hitpoint.X, hitpoint.Y);
                if (hitInfo.Node != null)
                    dblClicked(this, new NodeHitInfoEventArgs(hitInfo));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Node"/> that has currently been selected in the UI.
        /// </summary>
        [Browsable(false)]
        public Node SelectedNode
        {
            get { return _SelectedNode; }
            set
            {
                // Compares by reference and raises the event only on a real change. The new value
                // is stored first, so handlers read the new selection.
                bool selectionChanged = !(_SelectedNode == value);
                _SelectedNode = value;
                if (selectionChanged)
                {
                    var selectionEvent = SelectedNodeChanged;
                    if (selectionEvent != null)
                    {
                        selectionEvent(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Autolayout a node, or force a node's position to be updated.
        /// </summary>
        public void AutoLayout(Node node)
        {
            // Dropping the entry makes LayoutNode give the node a fresh free cell. Inputs that are
            // already placed keep their positions, and no repaint or size event follows.
            NodeLocations.Remove(node);
            LayoutNode(node);
        }

        #region Rendering Defaults
        /// <summary>
        /// DefaultLineColor sets linePen and DefaultPanelBackgroundColor sets the panel background
        /// in the constructor.
        /// </summary>
        public static readonly Color DefaultLineColor = Color.FromArgb(255, 1, 224, 254);
        public static readonly Color DefaultNodeBackgroundColor = Color.FromArgb(255, 67, 65, 66);
        public static readonly Color DefaultPanelBackgroundColor = Color.FromArgb(255, 110, 108, 109);
        public static readonly Color DefaultNodeInputTextColor = Color.FromArgb(255, 217, 220, 220);
        #endregion
        
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            
            // The connection pen is released together with the designer components when disposing.
            if (disposing)
            {
                linePen.Dispose();
            }
            
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolTipController1 = new DevExpress.Utils.ToolTipController();
            this.SuspendLayout();
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 1000;
            this.toolTipController1.ReshowDelay = 1;
            // 
            // NodeEditorDragPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "NodeEditorDragPanel";
            this.Size = new System.Drawing.Size(1042, 583);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.NodeEditorControl_Paint);
            this.DoubleClick += new System.EventHandler(this.NodeEditorDragPanel_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.NodeEditorControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.NodeEditorControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NodeEditorControl_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion
    }

}
