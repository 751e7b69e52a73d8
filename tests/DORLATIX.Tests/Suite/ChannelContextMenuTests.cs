/*
 * Checks the channel context menu end to end. Three channels are registered as available under one
 * source in two categories. The menu is populated for live mode with one of them current. Picks
 * made through the nested submenus and through the search box must each raise ChannelSelected with
 * the new and previous ids. The picks are then counted, saved as JSON in SuiteInfo, and used to
 * order the unfiltered search list. The channels are removed through the static ChannelManager in
 * finally.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DORLATIX.Channels;
using DORLATIX.Suite;
using DORLATIX.Suite.Shared;
using Newtonsoft.Json;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class ChannelContextMenuTests
    {
        /// <summary>
        /// Source channel numbers 901 to 903 differ from those the other tests here register, so
        /// removing them touches nothing else.
        /// </summary>
        static readonly ChannelID Rpm = new ChannelID(SourceTypeID.Dyno, 0, 901);
        static readonly ChannelID Afr = new ChannelID(SourceTypeID.Dyno, 0, 902);
        static readonly ChannelID Torque = new ChannelID(SourceTypeID.Dyno, 0, 903);

        /// <summary>
        /// Takes the first item with exactly that text and throws if there is none, so a missing
        /// submenu fails the test at once.
        /// </summary>
        static ToolStripMenuItem Find(ToolStripItemCollection items, string text) =>
            items.OfType<ToolStripMenuItem>().First(i => i.Text == text);

        [Fact]
        public void PicksFromMenuAndSearchRaiseChannelSelectedAndCountsAreSaved()
        {
            ChannelManager.AddAvailableChannel(Rpm, new ChannelInfo { SourceName = "Test Bench", Name = "Engine Speed", Category = "Engine" });
            ChannelManager.AddAvailableChannel(Afr, new ChannelInfo { SourceName = "Test Bench", Name = "Air Fuel Ratio", Category = "Engine" });
            ChannelManager.AddAvailableChannel(Torque, new ChannelInfo { SourceName = "Test Bench", Name = "Torque", Category = "Drum" });
            try
            {
                Ui.Run(async () =>
                {
                    var container = new Container();
                    var popup = new PopupMenu(container) { Manager = new BarManager(container) };
                    // ShowSearchItem adds the search control, which the test later finds as the
                    // last item of the popup.
                    var menu = new ChannelContextMenu(popup) { ShowSearchItem = true };
                    var picks = new List<ChannelSelectedEventArgs>();
                    // Events are kept in order, so picks[0] is the submenu click and picks[1] is
                    // the search pick.
                    menu.ChannelSelected += (s, e) => picks.Add(e);

                    // Torque is passed as current, which is why it is checked and why the first
                    // pick reports it as OldId.
                    menu.Populate(ChannelMode.Live, Torque);

                    // Source, then category, then the channels by name; the selected one is checked.
                    var engine = Find(Find(popup.Items, "Test Bench").DropDownItems, "Engine");
                    // Names are sorted within a category: Air Fuel Ratio comes before Engine
                    // Speed, although Engine Speed was registered first.
                    Assert.Equal(new[] { "Air Fuel Ratio", "Engine Speed" }, engine.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                    Assert.True(Find(Find(Find(popup.Items, "Test Bench").DropDownItems, "Drum").DropDownItems, "Torque").Checked);

                    // The event is expected to have fired by the time PerformClick returns, since
                    // picks[0] is read right after.
                    Find(engine.DropDownItems, "Engine Speed").PerformClick();
                    Assert.Equal(Rpm, picks[0].SelectedID);
                    Assert.Equal(Torque, picks[0].OldId);

                    // The search box finds "Engine Speed" by its synonym "rpm"; picking the row selects it.
                    Control search = ((ToolStripControlHost)popup.Items[popup.Items.Count - 1]).Control;
                    // Only the text is set, with no key events, and the list is read immediately
                    // after.
                    search.Controls.OfType<TextBox>().Single().Text = "rpm";
                    var rows = search.Controls.OfType<ListBox>().Single();
                    // Only rows of this test's source are kept, since other available channels may
                    // also match "rpm". Rows read as "source | category | name".
                    var ours = rows.Items.Cast<object>().Where(r => r.ToString().Contains("Test Bench")).ToList();
                    Assert.Equal("Engine Speed", Assert.Single(ours).ToString().Split('|').Last().Trim());
                    // Selecting the row raises ChannelSelected. OldId is Rpm now because the
                    // submenu click made Rpm current.
                    rows.SelectedItem = ours[0];
                    Assert.Equal(Rpm, picks[1].SelectedID);
                    Assert.Equal(Rpm, picks[1].OldId);

                    // Writes the pick counts into SuiteInfo.ChannelSelectionDictionaryJson as a
                    // list of channel and count pairs.
                    ChannelContextMenu.SaveSelectionFrequencyInfo();
                    var counts = JsonConvert.DeserializeObject<List<KeyValuePair<SupportedChannelID, int>>>(SuiteInfo.ChannelSelectionDictionaryJson);
                    // The submenu click and the search pick each count once, giving 2.
                    Assert.Equal(2, counts.Single(c => c.Key.Equals(new SupportedChannelID(Rpm))).Value);

                    // With no search text the most picked channel is listed first.
                    menu.Populate(ChannelMode.Live, Rpm);
                    search = ((ToolStripControlHost)popup.Items[popup.Items.Count - 1]).Control;
                    // Its count of 2 puts Engine Speed at the top of the list when there is no
                    // filter.
                    Assert.Equal("Test Bench | Engine | Engine Speed", search.Controls.OfType<ListBox>().Single().Items[0].ToString());
                    await System.Threading.Tasks.Task.Yield();
                });
            }
            finally
            {
                // Runs even if the UI body fails, so these channels do not stay registered for
                // other tests.
                ChannelManager.RemoveAvailable(new[] { Rpm, Afr, Torque });
            }
        }
    }
}
