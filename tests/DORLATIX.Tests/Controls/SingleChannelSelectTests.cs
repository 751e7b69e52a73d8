/*
 * Registers four supported channels of one source, then opens the single-channel picker in
 * all-supported mode. It checks which sources, categories and channels the picker lists and which
 * channel it selects. Hidden visibility and the form's FilterChannel handler both remove channels.
 * A pick confirmed with OK is the one a later picker opens on.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class SingleChannelSelectTests
    {
        /// <summary>
        /// The source type is cast from a plain number. All four IDs share it and device 0, and
        /// differ only in their last value.
        /// </summary>
        const SourceTypeID Source = (SourceTypeID)232;
        static readonly ChannelID Speed = new ChannelID(Source, 0, 1);
        static readonly ChannelID Force = new ChannelID(Source, 0, 2);
        static readonly ChannelID Afr = new ChannelID(Source, 0, 3);
        static readonly ChannelID Secret = new ChannelID(Source, 0, 4);

        /// <summary>
        /// Every channel gets the same SourceName, so the source list shows a single entry.
        /// </summary>
        static ChannelInfo Info(string name, string category, ChannelVisibility visibility = ChannelVisibility.Visible) =>
            new ChannelInfo { SourceName = "Select Dyno", Name = name, Category = category, Visibility = visibility };

        static string[] Items(Form form, string list) =>
            ((ListBoxControl)form.Controls.Find(list, true).Single()).Items.Cast<object>().Select(i => i.ToString()).ToArray();

        [Fact]
        public void PickerListsVisibleSupportedChannelsAndRemembersThePick()
        {
            ChannelManager.AddSupported(new[]
            {
                new Channel(Speed, Info("Speed", "Drum")), new Channel(Force, Info("Force", "Drum")),
                new Channel(Afr, Info("AFR", "Engine")), new Channel(Secret, Info("Secret", "Drum", ChannelVisibility.Hidden)),
            });
            Ui.Run(async () =>
            {
                var form = new FormSingleChannelSelect(Source) { Mode = ChannelMode.AllSupportedChannels };
                // Rejects Force by its SourceChannel number alone.
                form.FilterChannel += (s, e) => e.Accept = e.ID.SourceChannel != Force.SourceChannel;
                form.Show();
                await Task.Delay(50);
                Assert.Equal(new[] { "Select Dyno" }, Items(form, "imageListBoxControlSources"));
                // Engine stays listed because AFR passes. The channel list below shows only the
                // selected Drum category.
                Assert.Equal(new[] { "Drum", "Engine" }, Items(form, "listBoxControlCategories"));
                // Hidden and filtered channels are left out; the first listed one is picked.
                Assert.Equal(new[] { "Speed" }, Items(form, "listBoxControlChannels"));
                Assert.Equal(Speed, form.SelectedChannel);

                // Picks a channel in a different category from the first one.
                form.SelectedChannel = Afr;
                ((SimpleButton)form.Controls.Find("simpleButtonOK", true).Single()).PerformClick();
                // The pick is confirmed through the OK button rather than by closing the form.
                Assert.Equal(DialogResult.OK, form.DialogResult);

                // The next picker opens on the channel picked last.
                var next = new FormSingleChannelSelect(Source) { Mode = ChannelMode.AllSupportedChannels };
                next.Show();
                await Task.Delay(50);
                Assert.Equal(Afr, next.SelectedChannel);
                // The next picker opens on AFR's category, so AFR is the only channel listed.
                Assert.Equal(new[] { "AFR" }, Items(next, "listBoxControlChannels"));
            });
        }
    }
}
