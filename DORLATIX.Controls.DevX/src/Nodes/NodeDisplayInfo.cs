/*
 * Holds one node's screen rectangle and the connector rectangles derived from it. Every assignment
 * to NodeDimensions, including those in the constructor and DragTo, recomputes the input and
 * output rectangles so they stay in step with position and size. Dragging takes two calls:
 * BeginDrag records where inside the node it was grabbed, and each DragTo moves the node while
 * keeping that offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DORLATIX.Maps.Nodes;

namespace DORLATIX.Controls.DevX.Nodes
{
    public class NodeDisplayInfo
    {
        public static readonly Size NodeSize = new Size(200, 100);
        public static readonly Size NodePadding = new Size(30, 30);

        public static readonly int InputSize = 10;

        public Node Node { get; set; }
        /// <summary>
        /// Keyed by input ID and rebuilt whenever NodeDimensions is set, so entries added from
        /// outside do not survive a move or resize.
        /// </summary>
        public Dictionary<string, Rectangle> NodeInputDimensions = new Dictionary<string, Rectangle>();
        public Rectangle NodeOutputDimensions;

        private int dragOffsetX;
        private int dragOffsetY;

        Rectangle _NodeDimensions;

        public NodeDisplayInfo(Node node, Rectangle dimensions)
        {
            Node = node;
            NodeDimensions = dimensions;
        }

        public void CalculateNodeInputDimensions()
        {
            NodeInputDimensions.Clear();
            var inputDict = Node.GetInputIDs();
            if (inputDict != null)
            {
                int numInputs = inputDict.Count();
                if(numInputs > 0)
                {
                    int curInput = 1;
                    // The top 20 pixels stay free and the rest is split evenly; with height 100
                    // and two inputs the spacer is 40, so the 10-pixel squares sit at Top+35 and
                    // Top+75 against the left edge.
                    int inputSpacer = (NodeDimensions.Height - 20) / numInputs;
                    foreach (var key in inputDict)
                    {
                        var inputRect = new Rectangle(
                                    NodeDimensions.Left,
                                    NodeDimensions.Top + 20 + (inputSpacer * (curInput - 1) + (inputSpacer / 2)) - (InputSize / 2),
                                    InputSize,
                                    InputSize
                                );
                        // Dictionary.Add throws if two inputs share an ID.
                        NodeInputDimensions.Add(key, inputRect);
                        curInput++;
                    }
                }
                
            }
        }

        public void CalculateNodeOutputDimensions()
        {
            if (Node.OutputInfo != null)
            {
                // The output square sits just inside the right edge, its top at half the node
                // height.
                NodeOutputDimensions = new Rectangle
                (
                    NodeDimensions.Right - InputSize,
                    NodeDimensions.Top + NodeDimensions.Height / 2,
                    InputSize,
                    InputSize
                );
            }
            else NodeOutputDimensions = Rectangle.Empty;
        }

        public Rectangle NodeDimensions
        {
            get
            {
                return _NodeDimensions;
            }
            set
            {
                _NodeDimensions = value;
                CalculateNodeInputDimensions();
                CalculateNodeOutputDimensions();
            }
        }

        public void BeginDrag(int x, int y)
        {
            dragOffsetX = x - NodeDimensions.X;
            dragOffsetY = y - NodeDimensions.Y;
        }

        public void DragTo(int x, int y)
        {
            int xOffset = x - dragOffsetX;
            int yOffset = y - dragOffsetY;

            // Keeps the node inside a 4000-pixel area: a 200-wide node pulled to x 3900 stops at
            // 3800, and negative positions become 0.
            if (xOffset < 0) xOffset = 0;
            else if (xOffset + NodeDimensions.Width > 4000) xOffset = 4000 - NodeDimensions.Width;
            if (yOffset < 0) yOffset = 0;
            else if (yOffset + NodeDimensions.Height > 4000) yOffset = 4000 - NodeDimensions.Height;

            NodeDimensions = new Rectangle(xOffset, yOffset, NodeDimensions.Width, NodeDimensions.Height);

           
        }
    }
}
