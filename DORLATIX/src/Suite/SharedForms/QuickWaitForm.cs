using System;
using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Suite.SharedForms
{
    /// <summary>
    /// A small "please wait" popup, shown over the parent from construction until disposed.
    /// </summary>
    public class QuickWaitForm : Form
    {
        public QuickWaitForm(Form parent, string caption, string description)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 60);
            Text = caption;
            Controls.Add(new Label { Text = description, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });

            if (parent != null && !parent.IsDisposed && parent.Visible)
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(parent.Left + (parent.Width - Width) / 2, parent.Top + (parent.Height - Height) / 2);
                Show(parent);
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
                Show();
            }
            Refresh();
        }
    }
}
