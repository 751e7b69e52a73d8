// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraBars bar manager, items and popup menu, which keep what they are given.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Items reach the screen only as Windows Forms menu entries added through AddItem; the manager
    /// builds no bars or dock areas, and the item constructors taking a manager ignore it, whereas
    /// DevExpress constructors register the item with the manager.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public int MaxItemId { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The area along a form edge where bars dock; empty bars leave it zero-sized.
    /// </summary>
    public class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : System.EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>
    /// A command; put in a popup menu it shows as a menu entry (its link), whose click raises ItemClick.
    /// </summary>
    public class BarItem : Component
    {
        private string caption;
        private ToolStripItem link;

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (link != null)
                    link.Text = value;
            }
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        public event ItemClickEventHandler ItemClick;

        internal ToolStripItem Link => link ?? (link = Tagged(CreateLink()));

        private ToolStripItem Tagged(ToolStripItem item)
        {
            item.Tag = this;
            return item;
        }

        public bool Enabled
        {
            get { return Link.Enabled; }
            set { Link.Enabled = value; }
        }

        public System.Drawing.Image Glyph
        {
            get { return Link.Image; }
            set { Link.Image = value; }
        }

        /// <summary>The shortcut text shown beside the menu entry.</summary>
        public string ShortcutKeyDisplayString
        {
            get { return (Link as ToolStripMenuItem)?.ShortcutKeyDisplayString; }
            set
            {
                if (Link is ToolStripMenuItem item)
                {
                    item.ShortcutKeyDisplayString = value;
                    item.ShowShortcutKeys = true;
                }
            }
        }

        internal virtual ToolStripItem CreateLink()
        {
            var item = new ToolStripMenuItem(Caption);
            item.Click += (s, e) => OnClick();
            return item;
        }

        internal virtual void OnClick()
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool isChecked;

        public BarCheckItem(BarManager manager, bool isChecked)
        {
            this.isChecked = isChecked;
        }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                ((ToolStripMenuItem)Link).Checked = value;
            }
        }

        /// <summary>
        /// Clicking the entry does not toggle Checked, unlike a DevExpress check item, which flips
        /// its state on each click.
        /// </summary>
        internal override ToolStripItem CreateLink()
        {
            var item = (ToolStripMenuItem)base.CreateLink();
            item.Checked = isChecked;
            return item;
        }
    }

    /// <summary>A submenu: the items added show in its drop-down.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
        }

        public BarSubItem(BarManager manager, string caption)
        {
            Caption = caption;
        }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public void AddItem(BarItem item)
        {
            ((ToolStripMenuItem)Link).DropDownItems.Add(item.Link);
        }

        public BarItemLinkCollection ItemLinks => new BarItemLinkCollection(((ToolStripMenuItem)Link).DropDownItems);
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Caption = caption;
        }
    }

    /// <summary>An editor shown in a bar or menu; its editor is made from the repository item Edit.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;

        public BarEditItem()
        {
        }

        public BarEditItem(BarManager manager, RepositoryItem edit)
        {
            Edit = edit;
        }

        public RepositoryItem Edit { get; set; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value))
                    return;
                editValue = value;
                EditValueChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event System.EventHandler EditValueChanged;

        internal override ToolStripItem CreateLink()
        {
            Control editor = Edit?.CreateBarEditor(this);
            return editor == null ? base.CreateLink() : new ToolStripControlHost(editor);
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public bool BeginGroup { get; }

        public BarItem Item { get; }
    }

    public class PopupMenu : ContextMenuStrip, ISupportInitialize
    {
        public PopupMenu()
        {
        }

        public PopupMenu(IContainer container) : base(container)
        {
        }

        /// <summary>
        /// Entries put here, as on BarSubItem, never become menu entries, because EndInit does
        /// nothing; DevExpress builds links from them.
        /// </summary>
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }

        public void AddItem(BarItem item)
        {
            Items.Add(item.Link);
        }

        public void ClearLinks()
        {
            Items.Clear();
        }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
        }

        public void HidePopup()
        {
            Close();
        }

        public BarItemLinkCollection ItemLinks => new BarItemLinkCollection(Items);

        /// <summary>Shows the menu at a screen point.</summary>
        public void ShowPopup(System.Drawing.Point screenPoint)
        {
            Show(screenPoint);
        }

        public void ShowPopup(BarManager manager, System.Drawing.Point screenPoint)
        {
            Manager = manager;
            Show(screenPoint);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
