// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraBars item links, the entries of a popup menu or submenu.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>An item's entry in a menu; BeginGroup puts a separator line above it.</summary>
    public class BarItemLink
    {
        private readonly ToolStripItemCollection entries;

        internal BarItemLink(BarItem item, ToolStripItemCollection entries)
        {
            Item = item;
            this.entries = entries;
        }

        public BarItem Item { get; }

        public bool BeginGroup
        {
            get
            {
                int i = entries.IndexOf(Item.Link);
                return i > 0 && entries[i - 1] is ToolStripSeparator;
            }
            set
            {
                if (value == BeginGroup)
                    return;
                int i = entries.IndexOf(Item.Link);
                if (value)
                    entries.Insert(i, new ToolStripSeparator());
                else
                    entries.RemoveAt(i - 1);
            }
        }
    }

    /// <summary>The item entries of a menu, in order (separators are not entries).</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly ToolStripItemCollection entries;

        internal BarItemLinkCollection(ToolStripItemCollection entries)
        {
            this.entries = entries;
        }

        public BarItemLink Add(BarItem item)
        {
            entries.Add(item.Link);
            return new BarItemLink(item, entries);
        }

        public IEnumerator<BarItemLink> GetEnumerator()
        {
            var links = new List<BarItemLink>();
            foreach (ToolStripItem entry in entries)
            {
                if (entry.Tag is BarItem item)
                    links.Add(new BarItemLink(item, entries));
            }
            return links.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
