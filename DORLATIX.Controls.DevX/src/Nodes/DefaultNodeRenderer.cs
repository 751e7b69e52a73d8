/*
 * Draws a node as a rounded box with connector squares, their labels and a centred title, using
 * rectangles already computed by NodeDisplayInfo. RenderNode paints in a fixed order: background,
 * border (orange when selected), each input square with its label, the output label, the output
 * square, and finally the title.
 */
using DORLATIX.Maps.Nodes;
using DORLATIX.Utils;
using System.Drawing;
using System.Drawing.Text;


namespace DORLATIX.Controls.DevX.Nodes
{
    public class DefaultNodeRenderer : NodeRenderer
    {
        Font Font { get; set; }
        /// <summary>
        /// Border pen for unselected nodes; it is rebuilt on every ForeColor assignment, which the
        /// constructor makes.
        /// </summary>
        Pen borderPen;
        Color _ForeColor { get; set; }

        public Color ForeColor
        {
            get => _ForeColor;
            set
            {
                _ForeColor = value;
                borderPen = new Pen(value, 2);
            }
        }


        int titlePaddingTop = 5;
        Pen selectedBorderPen = new Pen(Color.Orange, 2);


        public DefaultNodeRenderer(Font font)
        {
            Font = new Font(font, FontStyle.Bold);
            ForeColor = NodeEditorDragPanel.DefaultLineColor;
        }

       
        /// <summary>
        /// Returns true for any node, so this renderer never declines one.
        /// </summary>
        public override bool CanRenderNode(Node node)
        {
            return true;
        }

        public override void RenderNode(NodeDisplayInfo displayInfo, Graphics g, bool selected)
        {
            var pen = borderPen;
            int borderRadius = 2;

            if (selected) pen = selectedBorderPen;


            g.FillRoundedRectangle(Cache.GetBrush(NodeEditorDragPanel.DefaultNodeBackgroundColor), displayInfo.NodeDimensions, 10);
            g.DrawRoundedRectangle(pen, displayInfo.NodeDimensions, 10);



            foreach(var key in displayInfo.NodeInputDimensions.Keys)
            {
                g.FillRoundedRectangle(Brushes.Green, displayInfo.NodeInputDimensions[key], borderRadius);

                var inputInfo = displayInfo.Node.GetInputInfo(key);

                string label = inputInfo.DisplayName;
                var typeName = NodeSet.GetFriendlyNameForType(inputInfo.ParamType);
                if(typeName != null)
                {
                    // An input with display name "A" whose type has friendly name "int" is
                    // labelled "A[int]"; without a friendly name only the display name is shown.
                    label = $"{label}[{typeName}]";
                }

                g.DrawString(label, Font, Cache.GetBrush(NodeEditorDragPanel.DefaultNodeInputTextColor), displayInfo.NodeInputDimensions[key].Right + 2, displayInfo.NodeInputDimensions[key].Top);
                    
            }


            string outStr = displayInfo.Node.OutputInfo?.DisplayName;
            var outTypeName = displayInfo.Node.OutputInfo != null ? NodeSet.GetFriendlyNameForType(displayInfo.Node.OutputInfo.ParamType) : null;
            if(outTypeName != null)
            {
                // A friendly output type name replaces the display name entirely, giving just
                // "[name]"; with no output info the label stays null and nothing is drawn.
                outStr = $"[{outTypeName}]";
            }

            if (outStr != null)
            {
                var outMeasure = g.MeasureString(outStr, Font);
                // Right-aligns the label so it ends 2 pixels left of the output square.
                g.DrawString(outStr, Font, Cache.GetBrush(NodeEditorDragPanel.DefaultNodeInputTextColor), displayInfo.NodeOutputDimensions.Left - outMeasure.Width - 2, displayInfo.NodeOutputDimensions.Top);
                
            }

            if(!displayInfo.NodeOutputDimensions.IsEmpty)
            {
                g.FillRoundedRectangle(Brushes.Red, displayInfo.NodeOutputDimensions, borderRadius);
            }

            SizeF measuredTitle = g.MeasureString(displayInfo.Node.DisplayString, Font);
            measuredTitle = new SizeF(measuredTitle.Width + 1, measuredTitle.Height + 1);
            // Centres the title horizontally: in a 200-wide node at Left 0, a title measuring 99
            // becomes 100 after padding and starts at X 0 + 100 - 50 = 50, titlePaddingTop below
            // the node's top.
            RectangleF titleRect = new RectangleF(displayInfo.NodeDimensions.Left + displayInfo.NodeDimensions.Width / 2 - measuredTitle.Width / 2, displayInfo.NodeDimensions.Top + titlePaddingTop, measuredTitle.Width, measuredTitle.Height);
          
            g.DrawString(displayInfo.Node.DisplayString, Font, Cache.GetBrush(ForeColor), titleRect);

        }

       
    



       
    }
}
