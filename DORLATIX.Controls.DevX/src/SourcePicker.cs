/*
 * A searchable picker that lists the channel source names offered by ChannelManager and maps the
 * chosen name back to its SourceTypeID. PopulateSources fills both the name-to-type dictionary and
 * the list box, and the search box then refilters that dictionary on each edit through
 * UpdateSearchResults. Until PopulateSources runs the dictionary is empty, so SelectedSourceType
 * reports Undefined. Selection changes in the list box are forwarded to callers through
 * SelectedItemChanged.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using DORLATIX.Channels;
using DORLATIX.Utils;

namespace DORLATIX.Controls.DevX
{
    public partial class SourcePicker : XtraUserControl
    {
        /// <summary>
        /// Display name to source type; when two types share a name, the first one added keeps it.
        /// </summary>
        Dictionary<string, SourceTypeID> sources = new Dictionary<string, SourceTypeID>();
        public string SelectedName
        {
            get { return listBoxControl1.SelectedValue as string; }
            set { listBoxControl1.SelectedValue = value; }
        }
        public SourceTypeID SelectedSourceType
        {
            // Undefined when nothing is selected or the selected name is not in the dictionary.
            get { SourceTypeID res = SourceTypeID.Undefined;
                var name = SelectedName;
                if (name == null || !sources.TryGetValue(name, out res))
                    res = SourceTypeID.Undefined;
                return res; }
        }
        public SourcePicker()
        {
            this.InitializeComponent();
            // The list stays alphabetical whatever order the dictionary yields its names in.
            this.listBoxControl1.SortOrder = SortOrder.Ascending;

        }
        public void UpdateSearchResults(string searchString)
        {
            listBoxControl1.BeginUpdate();
            listBoxControl1.Items.Clear();
            var ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
            int closestMatch = int.MaxValue;
            foreach (var x in sources)
            {
                // Case-insensitive substring match using the current UI culture; an empty search
                // string lists every source.
                if(string.IsNullOrEmpty(searchString) ||  ci.CompareInfo.IndexOf(x.Key, searchString, CompareOptions.IgnoreCase) >= 0)
                {
                    listBoxControl1.Items.Add(x.Key);
                    var dist = StringFunctions.LevenshteinDistanceSlow(searchString, x.Key);
                    // Selects the listed name with the lowest distance returned by
                    // StringFunctions.LevenshteinDistanceSlow; on a tie the earlier name stays
                    // selected.
                    if (dist < closestMatch)
                    {
                        listBoxControl1.SelectedValue = x.Key;
                        closestMatch = dist;
                    }
                }
            }
            listBoxControl1.EndUpdate();
        }
        public void PopulateSources(IEnumerable<SourceTypeID> exclusionItems)
        {
            listBoxControl1.BeginUpdate();
            listBoxControl1.Items.Clear();
            sources.Clear();
            foreach(var x in ChannelManager.GetSupportedChannels())
            {
                // A null exclusion list excludes nothing.
                if (exclusionItems != null && exclusionItems.Contains(x.SourceType))
                    continue;
                var sup = ChannelManager.GetSupportedChannelInfo(x);
                // Sources whose visibility level is above the current
                // ChannelManager.ChanVisibility are left out.
                if (sup.Visibility > ChannelManager.ChanVisibility )
                    continue;
                if (sources.ContainsKey(sup.SourceName))
                    continue;
                sources.Add(sup.SourceName, x.SourceType);
                listBoxControl1.Items.Add(sup.SourceName);

            }
            // Selects the first item so a source is chosen right after populating.
            if (listBoxControl1.Items.Count > 0)
                listBoxControl1.SelectedIndex = 0;

            listBoxControl1.EndUpdate();
        }

        private void listBoxControl1_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            
        }
        private static Color Darken(Color src, byte amount)
        {
            // Caps the amount at the smallest of R, G and B, so no channel drops below 0 and all
            // three shift by the same amount.
            amount = Math.Min(amount, src.R);
            amount = Math.Min(amount, src.G);
            amount = Math.Min(amount, src.B);
            return Color.FromArgb(src.A, src.R - amount, src.G - amount, src.B - amount);
            
        }
        private static Color Lighten(Color src, int amount)
        {
            // Caps the amount at the smallest headroom to 255, so no channel overflows and all
            // three shift equally.
            amount = Math.Min(amount, 255 - src.R);
            amount = Math.Min(amount, 255 - src.G);
            amount = Math.Min(amount, 255 - src.B);
            return Color.FromArgb(src.A, src.R + amount, src.G + amount, src.B + amount);
        }

        private void textEditSearch_EditValueChanged(object sender, EventArgs e)
        {
            var val = textEditSearch.Text;
            if (val == null)
                val = string.Empty;
            
            // Trimming makes a whitespace-only search list every source.
            UpdateSearchResults(val.Trim());
        }

        public event EventHandler SelectedItemChanged;

        private void listBoxControl1_SelectedValueChanged(object sender, EventArgs e)
        {
            // The sender passed on is the list box, not this picker.
            SelectedItemChanged?.Invoke(sender, e);
        }
    }
}
