/*
 * Holds the five events a grid subscribes to on a cell editor and the protected methods a concrete
 * editor calls to raise them; showing, hiding, text and cursor position are left to the concrete
 * editor. Each raise passes this editor as the sender and does nothing when nobody is subscribed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Controls.Grids.Text
{
    /// <summary>Base of the cell editors: the editor control calls the On... methods, the grid listens to the events.</summary>
    public abstract class BaseTextEditor : ITextEditor
    {
        public abstract string Text { get; set; }
        public abstract bool Visible { get; }
        public abstract void Show(Rectangle bounds, string text, bool selectText);
        public abstract void Hide();
        public abstract int CursorIndex();

        public event EventHandler TextChanged;
        public event PreviewKeyDownEventHandler PreviewKeyDown;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyUp;

        /// <summary>
        /// Events are raised with this editor as sender, so grid handlers never see the inner
        /// control that produced them.
        /// </summary>
        protected void OnTextChanged() => TextChanged?.Invoke(this, EventArgs.Empty);
        protected void OnPreviewKeyDown(PreviewKeyDownEventArgs e) => PreviewKeyDown?.Invoke(this, e);
        protected void OnKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        protected void OnKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
        protected void OnKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
    }
}
