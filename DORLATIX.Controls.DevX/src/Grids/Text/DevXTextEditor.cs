/*
 * An in-cell text editor. It wraps a hidden DevExpress MemoEdit without scrollbars and places it
 * over a cell rectangle. Show sizes the memo to the bounds and takes the font from the parent
 * grid's selection appearance. It then loads the text, focuses the memo, and either selects all of
 * it or puts the caret at the end. Text changes and the preview, down, press and up key events go
 * to the matching base-class methods. Dispose releases the memo once.
 */
using System;
using DORLATIX.Controls.Grids.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Drawing;

namespace DORLATIX.Controls.DevX.Grids.Text
{
    public class DevXTextEditor : BaseTextEditor, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the memo is released only on the first call.
        /// </summary>
        private bool disposed;
        private MemoEdit textEdit;

        public DevXTextEditor(Control parent)
        {
            this.textEdit = new MemoEdit();
            // Without scrollbars the memo fits the cell rectangle it is sized to.
            this.textEdit.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.textEdit.Parent = parent;
            this.textEdit.Visible = false;
            this.textEdit.TextChanged += textEdit_TextChanged;
            this.textEdit.Modified += textEdit_Modified;
            this.textEdit.PreviewKeyDown += textEdit_PreviewKeyDown;
            this.textEdit.KeyPress += new KeyPressEventHandler(textEdit_KeyPress);
            this.textEdit.KeyDown += new KeyEventHandler(textEdit_KeyDown);
            this.textEdit.KeyUp += new KeyEventHandler(textEdit_KeyUp);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the memo is never disposed twice.
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                this.textEdit.Dispose();
            }
            this.disposed = true;
        }

        public override string Text
        {
            get
            {
                return this.textEdit.Text;
            }
            set
            {
                // Setting Text raises the memo's TextChanged, so OnTextChanged runs for
                // assignments from code too.
                this.textEdit.Text = value;
                if (!string.IsNullOrEmpty(this.textEdit.Text))
                {
                    // Puts the caret after the last character; for "abc" SelectionStart becomes 3.
                    this.textEdit.SelectionStart = this.textEdit.Text.Length;
                }
            }
        }

        public override int CursorIndex()
        {
            return this.textEdit.SelectionStart;
        }

        public override bool Visible
        {
            get
            {
                return this.textEdit.Visible;
            }
        }

        public override void Show(Rectangle bounds, string text, bool selectText)
        {
            this.textEdit.Top = bounds.Top;
            this.textEdit.Left = bounds.Left;
            this.textEdit.Width = bounds.Width;
            this.textEdit.Height = bounds.Height;
            // The parent given to the constructor must be a BasicGrid, because the result of the
            // as-cast is used directly.
            this.textEdit.Font = (this.textEdit.Parent as DORLATIX.Controls.Grids.BasicGrid).Appearance.Selections.Font;

            // A null or empty text becomes "", so the memo never holds null. This assignment
            // happens while the memo is still hidden.
            if (!string.IsNullOrEmpty(text))
            {
                this.textEdit.Text = text;
            }
            else
            {
                this.textEdit.Text = "";
            }
            this.textEdit.Visible = true;
            this.textEdit.Focus();

            if (!string.IsNullOrEmpty(this.textEdit.Text))
            {
                // With selectText, "hello" gives start 0 and length 5; otherwise nothing is
                // selected and the caret sits at 5.
                if (selectText)
                {
                    this.textEdit.SelectionStart = 0;
                    this.textEdit.SelectionLength = text.Length;
                }
                else
                {
                    // The length is cleared before the start is moved, so no earlier selection is
                    // carried to the end position.
                    this.textEdit.SelectionLength = 0;
                    this.textEdit.SelectionStart = this.textEdit.Text.Length;
                }
            }
            else
            {
                // Empty text leaves the caret at 0 with no selection.
                this.textEdit.SelectionStart = 0;
                this.textEdit.SelectionLength = 0;
            }
        }

        public override void Hide()
        {
            this.textEdit.Visible = false;
        }


        /// <summary>
        /// Passes every text change, typed or assigned, on to the base notification.
        /// </summary>
        private void textEdit_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        private void textEdit_Modified(object sender, EventArgs e)
        {
        }

        private void textEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            OnPreviewKeyDown(e);
        }

        private void textEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        void textEdit_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        void textEdit_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }
    }
}
