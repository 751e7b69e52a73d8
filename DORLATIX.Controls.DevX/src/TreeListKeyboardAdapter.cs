/*
 * Turns TreeList key presses into tree actions. It expands or collapses nodes that have children,
 * and raises events for leaf nodes so the owner can act on them. Attach and Detach add and remove
 * the handlers on the tree, guarded by a flag so repeated calls do nothing. Up, Down and any
 * unlisted key are passed through to the tree's own handling. The other handled keys are marked as
 * consumed.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX {
	public class TreeListKeyboardAdapter {
		public event TreeKeyboardEventHandler RequestNodeFocus;
		public event TreeKeyboardEventHandler RequestNodeExpand;
		public event TreeKeyboardEventHandler RequestNodeCollapse;
		public event TreeKeyboardEventHandler RequestNodeSelect;
		public event TreeKeyboardEventHandler RequestNodeAction;

		private void FireHandler(TreeKeyboardEventHandler handler, TreeListNode node) {
			if(handler != null) {
				handler(node);
			}
		}

		/// <summary>
		/// Keeps Attach and Detach from adding handlers twice or removing handlers that were never
		/// added.
		/// </summary>
		private bool Attached = false;

		public TreeList Tree { get; private set; }
		public TreeListKeyboardAdapter(TreeList tree) {
			this.Tree = tree;
		}
		public void Detatch() {
			if(Attached) {
				Tree.KeyDown -= new KeyEventHandler(Tree_KeyDown);
				Tree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler(Tree_FocusedNodeChanged);
				Attached = false;
			}
		}
		public void Attach() {
			if(!Attached) {
				Tree.KeyDown += new KeyEventHandler(Tree_KeyDown);
				Tree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(Tree_FocusedNodeChanged);
				Attached = true;
			}
		}

		private void Tree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {

		}

		private void Tree_KeyDown(object sender, KeyEventArgs e) {
			// Marks the key as consumed up front. Only Up, Down and unlisted keys set it back to
			// false. A null focused node returns early and still leaves the key marked as
			// consumed.
			e.Handled = true;
			
			switch(e.KeyCode) {
				#region arrow navigation
				case Keys.Left:
					TreeListNode node = Tree.FocusedNode;
					if(node == null) return;
					// Left on an expanded node collapses it. Left on a collapsed node that has
					// children collapses its parent, while focus stays where it is. Left on a leaf
					// fires RequestNodeCollapse.
					if(node.HasChildren) {
						if(node.Expanded) {
							node.Expanded = false;
						} else if(node.ParentNode != null) {
							node.ParentNode.Expanded = false;
						}
					} else {
						FireHandler(RequestNodeCollapse, node);
					}
					break;
				case Keys.Right:
					TreeListNode node1 = Tree.FocusedNode;
					if(node1 == null) return;
					// Right only expands nodes that have children and never collapses them. A leaf
					// fires RequestNodeExpand instead.
					if(node1.HasChildren) {
						if(node1.Expanded == false) {
							node1.Expanded = true;
						}
					} else {
						FireHandler(RequestNodeExpand, node1);
					}
					break;
				case Keys.Up:
					e.Handled = false;
					break;
				case Keys.Down:
					e.Handled = false;
					break;
				case Keys.Escape:
					Tree.Selection.Clear();
					break;
				#endregion
				#region Special Functions
				case Keys.Space:
					TreeListNode node2 = Tree.FocusedNode;
					if(node2 == null) return;
					// Space toggles the focused node's selection before RequestNodeSelect fires,
					// so handlers see the new state.
					node2.Selected = !node2.Selected;
					this.FireHandler(RequestNodeSelect, node2);
					break;
				case Keys.Return:
					TreeListNode node3 = Tree.FocusedNode;
					if(node3 == null) return;
					// Return expands a node that has children, even one that is already expanded,
					// and never collapses it. Only leaves fire RequestNodeAction.
					if(node3.HasChildren) {
						node3.Expanded = true;
					} else {
						this.FireHandler(RequestNodeAction, node3);
					}
					break;
				#endregion
				default:
					e.Handled = false;
					break;
			}
		}
	}
}
