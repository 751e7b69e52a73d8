// Stand-in for the DevExpress UI library (not served here): DevExpress.Utils.ToolTipController, which keeps its settings and lets a handler draw a tooltip (CustomDraw).
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// The controller keeps its appearance, delays and other options without applying them, and
    /// never raises CustomDraw, unlike DevExpress.
    /// </summary>
    public enum DefaultBoolean { True, False, Default }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public AppearanceObject Appearance { get; set; }
    }

    public class ToolTipControllerCustomDrawEventArgs : EventArgs
    {
        public ToolTipControllerCustomDrawEventArgs(GraphicsCache cache, ToolTipControllerShowEventArgs showInfo, Rectangle bounds)
        {
            Cache = cache;
            ShowInfo = showInfo;
            Bounds = bounds;
        }

        public GraphicsCache Cache { get; }
        public ToolTipControllerShowEventArgs ShowInfo { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }

    public delegate void ToolTipControllerCustomDrawEventHandler(object sender, ToolTipControllerCustomDrawEventArgs e);

    public class ToolTipController : Component
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int AutoPopDelay { get; set; }
        public DefaultBoolean CloseOnClick { get; set; }
        public int InitialDelay { get; set; }
        public bool KeepWhileHovered { get; set; }
        public int ReshowDelay { get; set; }
        public bool ShowBeak { get; set; }

        public event ToolTipControllerCustomDrawEventHandler CustomDraw;

        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        private object shownObject;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        private readonly System.Windows.Forms.ToolTip hintToolTip = new System.Windows.Forms.ToolTip();
        private System.Windows.Forms.Form hintForm;

        public void ShowHint(string toolTip, Point cursorPosition)
        {
            ShowHint(toolTip, null, cursorPosition);
        }

        /// <summary>Shows the text (with its title) at a screen point, over the open form that holds the point.</summary>
        public void ShowHint(string toolTip, string title, Point cursorPosition)
        {
            // A hint shows only over a visible open form containing the point; elsewhere nothing
            // appears, whereas DevExpress shows it at any screen position.
            HideHint();
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form.Visible && form.Bounds.Contains(cursorPosition))
                    hintForm = form;
            }
            if (hintForm == null)
                return;
            hintToolTip.ToolTipTitle = title ?? string.Empty;
            hintToolTip.Show(toolTip, hintForm, hintForm.PointToClient(cursorPosition));
        }

        public void HideHint()
        {
            if (hintForm != null && !hintForm.IsDisposed)
                hintToolTip.Hide(hintForm);
            hintForm = null;
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>Shows the tooltip for the object under the mouse, as GetActiveObjectInfo names it; hides it over nothing.</summary>
        internal void ShowFor(System.Windows.Forms.Control control, Point position)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, position);
            GetActiveObjectInfo?.Invoke(this, e);
            if (e.Info == null)
            {
                shownObject = null;
                toolTip.SetToolTip(control, null);
            }
            else if (!Equals(e.Info.Object, shownObject))
            {
                shownObject = e.Info.Object;
                toolTip.SetToolTip(control, e.Info.Text);
            }
        }
    }
}
