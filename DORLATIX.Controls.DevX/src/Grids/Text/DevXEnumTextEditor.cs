/*
 * A drop-down editor for grid cells. It places a hidden DevExpress ComboBoxEdit over a cell
 * rectangle and offers string key/value pairs from EnumValues. Each pair is shown by its Key, and
 * the selected pair's Value is reported as Text. Show assigns Text before the combo becomes
 * visible, then positions it, focuses it and opens its list. A selection the user makes calls the
 * base OnTextChanged, while a selection made through the Text setter does not. Preview-key and
 * key-down events go to the base class, and Dispose releases the combo once.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DORLATIX.Controls.DevX.Grids.Text
{
    public class DevXEnumTextEditor : DORLATIX.Controls.Grids.Text.BaseTextEditor, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls do nothing.
        /// </summary>
        private volatile bool disposed;

        private ComboBoxEdit edit;

        public DevXEnumTextEditor(System.Windows.Forms.Control parent)
        {
            edit = new ComboBoxEdit();

            edit.Parent = parent;
            edit.Properties.CustomItemDisplayText += Properties_CustomItemDisplayText;
            edit.Properties.CustomDisplayText += Properties_CustomDisplayText;
            edit.Properties.FormatEditValue += Properties_FormatEditValue;
            edit.KeyDown += Edit_KeyDown;
            edit.PreviewKeyDown += Edit_PreviewKeyDown;

            // The text box part is hidden, so a value is chosen from the list rather than typed.
            edit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // Turning AutoHeight off lets the Height taken from the cell bounds in Show take
            // effect.
            edit.Properties.AutoHeight = false;

            edit.SelectedValueChanged += Edit_SelectedValueChanged;

            edit.Visible = false;
        }

        public override int CursorIndex()
        {
            return edit.SelectionStart;
        }

        private void Edit_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            OnPreviewKeyDown(e);
        }

        private void Edit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>
        /// Items are KeyValuePair objects, so the edit value is turned into its Key for formatting;
        /// the pair ("Red","R") formats as "Red".
        /// </summary>
        private void Properties_FormatEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            if (e.Value is KeyValuePair<string, string>)
            {
                var item = (KeyValuePair<string, string>)e.Value;
                e.Value = item.Key;
            }
        }

        /// <summary>
        /// Shows the Key of a selected pair in the closed editor.
        /// </summary>
        private void Properties_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (e.Value is KeyValuePair<string, string>)
            {
                var item = (KeyValuePair<string, string>)e.Value;
                e.DisplayText = item.Key;
            }
        }

        private void Edit_SelectedValueChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        /// <summary>
        /// Shows the Key for each entry in the drop-down list.
        /// </summary>
        private void Properties_CustomItemDisplayText(object sender, DevExpress.XtraEditors.CustomItemDisplayTextEventArgs e)
        {
            if (e.Value is KeyValuePair<string, string>)
            {
                var item = (KeyValuePair<string, string>)e.Value;
                e.DisplayText = item.Key;
            }
        }

        private System.Collections.Generic.Dictionary<string, string> _EnumValues;

        public Dictionary<string, string> EnumValues
        {
            get => _EnumValues;
            set
            {
                _EnumValues = value;

                // Old items are cleared so the list holds only the new dictionary; BeginUpdate and
                // EndUpdate group the changes into one refresh.
                edit.Properties.BeginUpdate();
                edit.Properties.Items.Clear();
                foreach (var item in value)
                {
                    edit.Properties.Items.Add(item);
                }
                edit.Properties.EndUpdate();

            }
        }

        public override string Text
        {
            get
            {
                // Returns the Value of the selected pair when there is one, otherwise the raw
                // editor text; with ("Red","R") selected the result is "R".
                string text = edit.Text;
                if (edit.SelectedItem is KeyValuePair<string, string>)
                {
                    text = ((KeyValuePair<string, string>)edit.SelectedItem).Value;
                }
                return text;
            }
            set
            {
                // The handler is detached so that selecting an item here does not call
                // OnTextChanged; it is attached again at the end of the setter.
                edit.SelectedValueChanged -= Edit_SelectedValueChanged;
                if (EnumValues != null)
                {
                    // FirstOrDefault returns a default pair with a null Key when nothing matches,
                    // which the next check detects. "R" selects ("Red","R"), while "X" matches
                    // nothing and is put in as plain text.
                    var item = EnumValues.FirstOrDefault(v => v.Value == value);
                    if (item.Key != null)
                    {
                        edit.SelectedItem = item;
                    }
                    else
                    {
                        edit.Text = value;
                    }
                }
                else
                {
                    edit.Text = value;
                }
                edit.SelectedValueChanged += Edit_SelectedValueChanged;
            }
        }


        public override bool Visible
        {
            get
            {
                return edit.Visible;
            }
        }

        public override void Show(System.Drawing.Rectangle bounds, string text, bool selectText)
        {
            // Text is set while the combo is still hidden and the handler is detached, so opening
            // the editor raises no text-changed notification.
            this.Text = text;

            edit.Top = bounds.Top;
            edit.Left = bounds.Left;
            edit.Width = bounds.Width;
            edit.Height = bounds.Height;
            edit.Visible = true;

            edit.Focus();
            // The list opens at once, so one click on a cell shows the choices.
            edit.ShowPopup();
        }

        public override void Hide()
        {
            edit.Visible = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The flag is set before releasing the combo, and the field is set to null
                // afterwards.
                disposed = true;
                if (disposing)
                {
                    if (edit != null)
                    {
                        edit.Dispose();
                        edit = null;
                    }
                }
            }
        }
    }
}
