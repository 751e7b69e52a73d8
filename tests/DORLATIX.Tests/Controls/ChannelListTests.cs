/*
 * Builds a ChannelListControl on a shown form over two channels registered in the shared
 * ChannelManager. It feeds one sample to each channel and waits until the tree shows the name,
 * value and rate for both rows. It then turns on the hierarchy view to check grouping by source
 * and category. Last, it disposes the form to check that the list releases the channels it
 * activated.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.DevX;
using DORLATIX.Tests.Suite;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class ChannelListTests
    {
        static readonly ChannelID Rpm = new ChannelID((SourceTypeID)231, 0, 1);
        static readonly ChannelID Torque = new ChannelID((SourceTypeID)231, 2, 2);

        /// <summary>
        /// Returns the name, value and rate cells of a row, each looked up by its designer column
        /// name. A cell that is not a string comes back as null, which the waits below treat as not
        /// yet filled.
        /// </summary>
        static string[] Row(TreeList tree, TreeListNode node) =>
            new[] { "treeListColumnChannelName", "treeListColumnValue", "treeListColumnFrequency" }.Select(c => node.GetValue(tree.Columns[c]) as string).ToArray();

        [Fact]
        public void LiveListShowsTheChannelsValuesAndRatesUnderTheirSources()
        {
            ChannelManager.AddAvailableChannel(Rpm, new ChannelInfo { SourceName = "List Dyno", AbreviatedSourceName = "LD", Name = "Engine Speed", Category = "Engine", UnitId = Unit.RPM.rpm });
            ChannelManager.AddAvailableChannel(Torque, new ChannelInfo { SourceName = "List Dyno", AbreviatedSourceName = "LD", Name = "Torque", Category = "Drum", UnitId = Unit.Torque.FootPounds });
            Started.Run();
            Ui.Run(async () =>
            {
                var form = new Form();
                var list = new ChannelListControl { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.Show();
                list.SetChannels(new[] { Rpm, Torque });
                // SetChannels has activated both channels. For source 231 and 0 the manager lists
                // only Rpm, whose ID has 0 as its second part; Torque's second part is 2.
                Assert.Equal(new[] { Rpm }, ChannelManager.GetActivatedValues((SourceTypeID)231, 0));

                ChannelManager.AddChannelSample(Rpm, new Sample(2500.4, HighAccuracyTimer.Now));
                ChannelManager.AddChannelSample(Torque, new Sample(95.25, HighAccuracyTimer.Now));
                // The search covers all descendants. Single throws if the designer name is missing
                // or appears more than once.
                var tree = (TreeList)list.Controls.Find("treeList1", true).Single();
                // The list reads the latest sample without waiting for the channel lock, so a tick may skip it.
                await Ui.Until(() => !string.IsNullOrEmpty(Row(tree, tree.Nodes[0])[1]) && !string.IsNullOrEmpty(Row(tree, tree.Nodes[1])[1]), 3);
                // Units without set decimals show three; one sample in the 3 s window is 0.3 per second.
                Assert.Equal(new[] { "LD.Engine Speed", "2500.400", "0.3" }, Row(tree, tree.Nodes[0]));
                Assert.Equal(new[] { "LD.Torque [2]", "95.250", "0.3" }, Row(tree, tree.Nodes[1]));

                list.ShowHierarchy = true;
                // Both channels share the source "List Dyno", so the hierarchy has exactly one top
                // node, and Single fails if the grouping split them.
                TreeListNode source = tree.Nodes.Single();
                // The tree is rebuilt when the view changes, so the test waits again for a value
                // to reappear in the first child.
                await Ui.Until(() => Row(tree, source.Nodes[0])[1] == "95.250", 3);
                Assert.Equal("List Dyno", source.GetValue(tree.Columns["treeListColumnChannelName"]));
                // Under the source the channels come by category ("Drum" before "Engine").
                Assert.Equal(new[] { "Torque [2]", "Engine Speed" }, source.Nodes.Select(n => Row(tree, n)[0]).ToArray());
                Assert.Equal("95.250", Row(tree, source.Nodes[0])[1]);

                // Disposed, the list no longer keeps its channels active.
                form.Dispose();
                Assert.Empty(ChannelManager.GetActivatedValues((SourceTypeID)231, 0));
            });
        }
    }
}
