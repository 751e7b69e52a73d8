// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraTreeList node selection (the selected nodes, apart from the focused one).
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public TreeListMultiSelection Selection { get; } = new TreeListMultiSelection();
    }

    /// <summary>The selected nodes, each once.</summary>
    public class TreeListMultiSelection : List<TreeListNode>
    {
    }
}
