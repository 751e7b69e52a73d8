// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraTab tab control and pages on the Windows Forms TabControl.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public new Padding Padding { get; set; }

        public TabOrientation HeaderOrientation { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class XtraTabPage : TabPage
    {
        /// <summary>
        /// Header appearance is only stored, so tab headers keep the plain TabControl look, unlike
        /// the real page.
        /// </summary>
        public PageAppearance Appearance { get; } = new PageAppearance();
    }

    public enum TabOrientation { Horizontal }

    public class PageAppearance
    {
        public DevExpress.Utils.AppearanceObject Header { get; } = new DevExpress.Utils.AppearanceObject();
    }
}
