/*
 * Hooks a TreeListKeyboardAdapter to a small tree, with an Engine group holding an RPM leaf, and
 * presses keys through the Tree subclass. The test checks which keys the tree handles itself and
 * which the adapter hands to its host. On the group, Right, Left and Return expand and collapse
 * it. On the leaf, Right, Space and Return raise RequestNodeExpand, RequestNodeSelect and
 * RequestNodeAction in that order. After Detatch, a key press raises no request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Controls.DevX;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class TreeListKeyboardAdapterTests
    {
        /// <summary>Passes key presses to the tree as the window would.</summary>
        class Tree : TreeList
        {
            /// <summary>
            /// OnKeyDown is protected, so the subclass exposes it to feed keys as a focused window
            /// would.
            /// </summary>
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        [Fact]
        public void KeysExpandAndCollapseGroupsAndPassLeafNodesToTheHost()
        {
            Ui.Run(async () =>
            {
                var form = new Form();
                var tree = new Tree { Dock = DockStyle.Fill };
                tree.Columns.Add(new TreeListColumn { Caption = "Name", Name = "name" });
                form.Controls.Add(tree);
                form.Show();
                TreeListNode group = tree.Nodes.Add("Engine");
                TreeListNode leaf = group.Nodes.Add("RPM");
                var adapter = new TreeListKeyboardAdapter(tree);
                var requests = new List<string>();
                // GetValue(0) reads the node text from the single column added above.
                adapter.RequestNodeExpand += n => requests.Add("expand " + n.GetValue(0));
                adapter.RequestNodeSelect += n => requests.Add("select " + n.GetValue(0));
                adapter.RequestNodeAction += n => requests.Add("action " + n.GetValue(0));
                adapter.Attach();
                // The second Attach must not double the handlers, since the expected list holds
                // each request once.
                adapter.Attach();

                tree.SetFocusedNode(group);
                tree.Press(Keys.Right);
                Assert.True(group.Expanded);
                tree.Press(Keys.Left);
                Assert.False(group.Expanded);
                // Return on a collapsed group expands it instead of raising an action.
                tree.Press(Keys.Return);
                Assert.True(group.Expanded);

                tree.SetFocusedNode(leaf);
                tree.Press(Keys.Right);
                tree.Press(Keys.Space);
                tree.Press(Keys.Return);
                Assert.True(leaf.Selected);
                Assert.Equal(new[] { "expand RPM", "select RPM", "action RPM" }, requests);
                tree.Press(Keys.Escape);
                // Escape clears the leaf's selection.
                Assert.False(leaf.Selected);

                // Detached, the keys reach the tree alone.
                adapter.Detatch();
                tree.Press(Keys.Space);
                // Still three requests, so the Space after detaching raised none.
                Assert.Equal(3, requests.Count);
                await Task.Yield();
            });
        }
    }
}
