/*
 * Drives the node editor control through its list boxes, drag panel and property grid to build,
 * wire, select and delete nodes, and checks the node model's connection rules directly. Function
 * nodes come from a FunctionNodeFactory over the nested Functions class, whose two methods appear
 * as the items "Add(a, b)" and "Above(value, limit)". Tables come from the Tables datasource. The
 * helpers turn a press on a list item plus a DragEnter/DragDrop pair into a drop on the canvas,
 * and a press, move and release into a wire drag. Output and input points are found by hit-testing
 * a node's display rectangles. The UI tests pause with Task.Delay after showing the form or
 * switching lists, before the next step reads layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DORLATIX.Controls.DevX.Nodes;
using DORLATIX.Maps.Nodes;
using Xunit;
using static DORLATIX.Tests.ControlEvents;

namespace DORLATIX.Tests.Controls
{
    public class NodeEditorTests
    {
        /// <summary>The function library the editor offers.</summary>
        static class Functions
        {
            [Description("Sum of two numbers")]
            public static double Add(double a, double b) => a + b;

            /// <summary>
            /// Returns bool, so its output is the yes/no value the wrong-type test tries to push
            /// into Add's number input.
            /// </summary>
            public static bool Above(double value, double limit) => value > limit;
        }

        /// <summary>
        /// Offers two table IDs. T1 shows as "Fuel Table" and every other ID, here T2, as "Spark
        /// Table".
        /// </summary>
        class Tables : ITableDatasource
        {
            public IEnumerable<string> GetAvailableTableIDs() => new[] { "T1", "T2" };
            public string GetTableDisplayName(string tableId) => tableId == "T1" ? "Fuel Table" : "Spark Table";
        }

        /// <summary>
        /// Integer midpoint, rounded down for odd sizes: Left 10 and Width 5 give X = 10 + 2 = 12.
        /// </summary>
        static Point Center(Rectangle r) => new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);

        /// <summary>Presses an item of a list and drops it on the canvas at a point of the editor (DoDragDrop itself waits for a real mouse).</summary>
        static void DragItemTo(NodeEditorControl editor, ListBoxControl list, int index, Point at)
        {
            // The DataObject below is empty, so the node that gets created follows from this press
            // on the list item, not from the drag data.
            Send(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, Center(list.GetItemRectangle(index)).X, Center(list.GetItemRectangle(index)).Y, 0));
            Point screen = editor.PointToScreen(at);
            // DragEventArgs takes screen coordinates. The same args object serves enter and drop,
            // so any effect OnDragEnter sets is still set when OnDragDrop runs.
            var e = new DragEventArgs(new DataObject(), 1, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.None);
            Send(editor.DragPanel, "OnDragEnter", e);
            Send(editor.DragPanel, "OnDragDrop", e);
        }

        /// <summary>
        /// One press, a single move and one release. With from equal to to it is a plain click, as
        /// the selection step uses.
        /// </summary>
        static void Mouse(Control panel, Point from, Point to)
        {
            Send(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            Send(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Send(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>
        /// Hit-tests at a node's position and returns the centre of that node's output rectangle,
        /// where a wire starts.
        /// </summary>
        static Point Output(NodeEditorDragPanel panel, Point node) => Center(panel.CalcHitInfo(node.X, node.Y).DisplayInfo.NodeOutputDimensions);

        /// <summary>
        /// Same as Output, but for the rectangle of the input with the given id, where a wire ends.
        /// </summary>
        static Point Input(NodeEditorDragPanel panel, Point node, string id) => Center(panel.CalcHitInfo(node.X, node.Y).DisplayInfo.NodeInputDimensions[id]);

        [Fact]
        public void UserBuildsAGraphConnectsSelectsAndDeletesNodes()
        {
            Ui.Run(async () =>
            {
                // The drop points used below, (150,100), (450,100) and (450,300), all lie inside
                // this client area.
                var form = new Form { ClientSize = new Size(1100, 605) };
                var editor = new NodeEditorControl { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                var set = new NodeSet();
                set.Factories.Add(new FunctionNodeFactory(typeof(Functions)));
                editor.Nodes = set;
                editor.TableDatasource = new Tables();
                form.Show();
                await Task.Delay(50);

                // Find searches nested children by name. Single fails the test if the name is
                // missing or repeated.
                var functions = (ListBoxControl)editor.Controls.Find("listBoxControlFunctions", true).Single();
                var tables = (ListBoxControl)editor.Controls.Find("listBoxControlTables", true).Single();
                // Display texts are sorted before comparing, so the check does not depend on the
                // list's own order.
                Assert.Equal(new[] { "Above(value, limit)", "Add(a, b)" }, functions.Items.Cast<object>().Select(functions.GetItemText).OrderBy(t => t));
                Assert.Equal(new[] { "Fuel Table", "Spark Table" }, tables.Items.Cast<object>().Select(tables.GetItemText).OrderBy(t => t));
                // Finds an index by display text, so the drags do not depend on item order.
                int ItemOf(string text) => Enumerable.Range(0, functions.Items.Count).Single(i => functions.GetItemText(functions.Items[i]) == text);

                // A table, Add and Above dropped on the canvas, each centred on the drop point.
                editor.ShowTables();
                await Task.Delay(20);
                Assert.True(tables.Visible);
                // IndexOf("T1") finds the item, so the list holds the IDs themselves and only
                // their display text is "Fuel Table".
                DragItemTo(editor, tables, tables.Items.IndexOf("T1"), new Point(150, 100));
                editor.ShowFunctions();
                await Task.Delay(20);
                Assert.True(functions.Visible);
                DragItemTo(editor, functions, ItemOf("Add(a, b)"), new Point(450, 100));
                DragItemTo(editor, functions, ItemOf("Above(value, limit)"), new Point(450, 300));
                // Nodes are appended in drop order. DisplayString is the bare name, without the
                // parameter list shown in the function list.
                Assert.Equal(new[] { "Fuel Table", "Add", "Above" }, set.Nodes.Select(n => n.DisplayString));
                Node table = set.Nodes[0], add = set.Nodes[1], above = set.Nodes[2];
                var panel = editor.DragPanel;
                Assert.Same(add, panel.CalcHitInfo(450, 100).Node);

                // Wires drawn from an output to an input: the fed node leaves the top level.
                Mouse(panel, Output(panel, new Point(150, 100)), Input(panel, new Point(450, 100), "a"));
                Mouse(panel, Output(panel, new Point(450, 100)), Input(panel, new Point(450, 300), "value"));
                Assert.Same(table, add.GetInputNode("a"));
                Assert.Same(add, above.GetInputNode("value"));
                // Table feeds Add and Add feeds Above, so only Above is left at the top level.
                Assert.Equal(new[] { above }, set.Nodes);

                // Clicking a node selects it and shows it in the property grid.
                var grid = (PropertyGridControl)editor.Controls.Find("propertyGridControlNode", true).Single();
                // A click 20 px above Add's centre still lands on Add. Pressing and releasing at
                // one point selects without dragging.
                Mouse(panel, new Point(450, 80), new Point(450, 80));
                Assert.Same(add, panel.SelectedNode);
                Assert.Same(add, grid.SelectedObject);

                // Deleting Add unhooks it from Above; the table that fed it stays on the canvas.
                editor.DeleteNode(add);
                Assert.Null(above.GetInputNode("value"));
                // The unhooked table is appended after Above, and Add is gone from the set.
                Assert.Equal(new[] { above, table }, set.Nodes);
                Assert.Null(panel.SelectedNode);
                Assert.Null(grid.SelectedObject);
                Assert.Null(panel.CalcHitInfo(450, 100).Node);
                // Refresh paints at once, so the graph is drawn again after the deletion before
                // the test ends.
                form.Refresh();
            });
        }

        [Fact]
        public void ConnectionsOfTheWrongTypeOrClosingALoopAreRefused()
        {
            // Nodes are built straight from the factory with no editor or form, so this test runs
            // outside Ui.Run.
            var factory = new FunctionNodeFactory(typeof(Functions));
            MethodInfo addMethod = factory.AvailableMethods.Single(m => m.Name == "Add");
            MethodInfo aboveMethod = factory.AvailableMethods.Single(m => m.Name == "Above");
            Assert.True(factory.TryCreateNode(addMethod, out Node add));
            Assert.True(factory.TryCreateNode(aboveMethod, out Node above));
            Assert.True(factory.TryCreateNode(addMethod, out Node add2));

            // A yes/no output does not go into a number input.
            Assert.False(add.CanAcceptAsInput("a", typeof(bool)));
            // CanAcceptAsInput checks a type alone. SetInputNode refuses the actual bool node as
            // well and leaves the input empty.
            Assert.False(add.SetInputNode("a", above));
            Assert.Null(add.GetInputNode("a"));

            // A node cannot feed itself, nor a node that feeds it.
            Assert.True(add2.SetInputNode("a", add));
            Assert.False(add.SetInputNode("b", add));
            Assert.False(add.SetInputNode("b", add2));
            // An unknown input id is refused with false rather than an exception.
            Assert.False(add.SetInputNode("missing", add2));

            // A variable whose type is known only when read goes into any input.
            var speed = new VariableReferenceNode(null, "Speed", new NodeSet().Context);
            // The first constructor argument, the type, is null here, and the link is still
            // accepted.
            Assert.True(above.SetInputNode("limit", speed));
            // Passing null clears the input and also reports success.
            Assert.True(above.SetInputNode("limit", null));
        }

        [Fact]
        public void LayoutPlacesInputsLeftOfWhatTheyFeedAndDraggingAConnectedInputDetachesIt()
        {
            Ui.Run(async () =>
            {
                var form = new Form { ClientSize = new Size(1100, 605) };
                var editor = new NodeEditorControl { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                var set = new NodeSet();
                var factory = new FunctionNodeFactory(typeof(Functions));
                // The creation result is not checked here. The other test asserts that Above is
                // created.
                factory.TryCreateNode(factory.AvailableMethods.Single(m => m.Name == "Above"), out Node above);
                // RPM is typed as double, matching Above's value parameter, so the link below is
                // accepted.
                var rpm = new VariableReferenceNode(typeof(double), "RPM", set.Context);
                Assert.True(above.SetInputNode("value", rpm));
                // Only Above goes into the set. RPM reaches the canvas as its input.
                set.Nodes.Add(above);
                editor.Nodes = set;
                form.Show();
                await Task.Delay(50);

                // The input sits in column 0 and the node it feeds in column 1, both in row 0.
                var panel = editor.DragPanel;
                // These points fall inside the cells the automatic layout gives each node; the
                // test does not place either node.
                Assert.Same(rpm, panel.CalcHitInfo(160, 110).Node);
                Assert.Same(above, panel.CalcHitInfo(420, 110).Node);

                // Pulling the wire off the input and dropping it on empty canvas unhooks RPM, which
                // stays on the canvas as a top-level node.
                Mouse(panel, Input(panel, new Point(420, 110), "value"), new Point(700, 500));
                Assert.Null(above.GetInputNode("value"));
                // The unhooked RPM is appended after Above.
                Assert.Equal(new Node[] { above, rpm }, set.Nodes);
                form.Refresh();
            });
        }
    }
}
