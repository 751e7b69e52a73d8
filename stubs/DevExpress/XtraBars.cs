// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraBars bar manager, items and popup menu, which keep what they are given.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize
    {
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
    }

    public class BarItem : Component
    {
        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    public class PopupMenu : ContextMenuStrip, ISupportInitialize
    {
        public PopupMenu(IContainer container) : base(container)
        {
        }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
        public BarManager Manager { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
