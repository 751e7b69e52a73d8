/*
 * Checks the channel selection form's tree. Three channels of one source are made available, two
 * in Drum and one in Weather, with Drum Speed preselected. Check states must roll up from channels
 * to category and source, and flow down when a parent is checked. The test also edits Drum Speed's
 * preferred minimum through the tree's in-place editor. It expects that value on both the
 * supported definition and the available channel info. The tree is driven by setting node
 * expansion and cell values directly, and the channels are removed in finally.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Channels;
using DORLATIX.Suite.SharedForms;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class FormChannelSelectTests
    {
        static readonly ChannelID Speed = new ChannelID(SourceTypeID.Dyno, 0, 911);
        static readonly ChannelID Force = new ChannelID(SourceTypeID.Dyno, 0, 912);
        static readonly ChannelID Humidity = new ChannelID(SourceTypeID.Dyno, 0, 913);

        /// <summary>
        /// All channels share the source "Test Dyno", so they group under one source node; the
        /// allowed limits span the whole double range.
        /// </summary>
        static ChannelInfo Info(string name, string category) =>
            new ChannelInfo { SourceName = "Test Dyno", Name = name, Category = category, MaxAllowed = double.MaxValue, MinAllowed = double.MinValue };

        /// <summary>
        /// Finds the row whose Tag is the node; Single throws if no row or more than one row holds
        /// it.
        /// </summary>
        static DataGridViewRow RowOf(TreeList tree, TreeListNode node) => tree.Rows.Cast<DataGridViewRow>().Single(r => r.Tag == node);

        [Fact]
        public void ChecksCascadeThroughSourceAndCategoryAndPreferredLimitsAreEdited()
        {
            // The same object is kept so the test can later check that the edit reached the
            // supported definition.
            var supported = Info("Drum Speed", "Drum");
            // Only Drum Speed is registered as supported; the other two are only available.
            ChannelManager.AddSupported(new[] { new Channel(Speed, supported) });
            ChannelManager.AddAvailableChannel(Speed, Info("Drum Speed", "Drum"));
            ChannelManager.AddAvailableChannel(Force, Info("Drum Force", "Drum"));
            ChannelManager.AddAvailableChannel(Humidity, Info("Humidity", "Weather"));
            try
            {
                Ui.Run(async () =>
                {
                    var form = new FormChannelSelect();
                    // The selection is set before Show, so the tree is built with Speed already
                    // checked.
                    form.SetSelectedChannels(new[] { Speed });
                    form.Show();
                    // Lets the UI loop process pending work after Show before the tree is read.
                    await Task.Yield();

                    var tree = (TreeList)form.Controls["treeList1"];
                    TreeListNode source = tree.Nodes.Single(n => (string)n.Tag == "Test Dyno");
                    // Indeterminate because only one of the source's three channels is selected.
                    Assert.Equal(CheckState.Indeterminate, source.CheckState);

                    // Children are made on expand, with the check marks of the selection.
                    source.Expanded = true;
                    TreeListNode drum = source.Nodes.Single(n => (string)n.Tag == "Drum");
                    drum.Expanded = true;
                    // Channel nodes carry their ChannelID as Tag; source and category nodes carry
                    // their name.
                    Assert.True(drum.Nodes.Single(n => Equals(n.Tag, Speed)).Checked);

                    // The user checks Drum Force: the category becomes all checked, the source still some.
                    TreeListNode force = drum.Nodes.Single(n => Equals(n.Tag, Force));
                    // Writing the check cell's value is how the test plays the user's click; the
                    // form reacts to the value change.
                    RowOf(tree, force).Cells[0].Value = CheckState.Checked;
                    // Sorted by source channel number (911, 912), so the comparison ignores the
                    // order of selection.
                    Assert.Equal(new[] { Speed, Force }, form.GetSelectedChannels().OrderBy(c => c.SourceChannel));
                    Assert.Equal(CheckState.Checked, drum.CheckState);
                    Assert.Equal(CheckState.Indeterminate, source.CheckState);

                    // Checking the source selects every channel of it.
                    RowOf(tree, source).Cells[0].Value = CheckState.Checked;
                    // Humidity sits in Weather, a category never expanded, yet it is selected, so
                    // checking a source reaches children not yet built.
                    Assert.Contains(Humidity, form.GetSelectedChannels());

                    // Editing Drum Speed's preferred minimum sets it on the definition and the live channel.
                    TreeListNode speed = drum.Nodes.Single(n => Equals(n.Tag, Speed));
                    // The column is found by name, so the test does not depend on column order.
                    int prefMin = tree.Columns["treeListColumnPreferedMin"].Index;
                    tree.CurrentCell = RowOf(tree, speed).Cells[prefMin];
                    // The asserts right after show that the typed text is applied as soon as it
                    // changes, without ending the edit.
                    tree.BeginEdit(true);
                    tree.Controls.OfType<TextEdit>().Single().Text = "5";
                    Assert.Equal(5, supported.PreferredMin);
                    // The live info is read back through ChannelManager, apart from the supported
                    // object checked above.
                    Assert.Equal(5, ChannelManager.GetChannelInfo(Speed).PreferredMin);

                    ((Button)form.Controls["simpleButtonUncheckAll"]).PerformClick();
                    // Uncheck All clears every selection, including Humidity from the unexpanded
                    // category.
                    Assert.Empty(form.GetSelectedChannels());
                });
            }
            finally
            {
                // Cleanup runs whether or not the UI body passed.
                ChannelManager.RemoveAvailable(new[] { Speed, Force, Humidity });
            }
        }
    }
}
