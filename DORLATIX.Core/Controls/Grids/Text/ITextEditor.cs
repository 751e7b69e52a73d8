using System;
using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Controls.Grids.Text
{
    /// <summary>The editor a grid lays over a cell to type its value.</summary>
    public interface ITextEditor
    {
        string Text { get; set; }
        bool Visible { get; }
        void Show(Rectangle bounds, string text, bool selectText);
        void Hide();
        int CursorIndex();
        event EventHandler TextChanged;
        event PreviewKeyDownEventHandler PreviewKeyDown;
        event KeyEventHandler KeyDown;
        event KeyPressEventHandler KeyPress;
        event KeyEventHandler KeyUp;
    }
}
