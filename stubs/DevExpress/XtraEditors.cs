// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors forms, editors and message box on plain Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    /// <summary>
    /// Each overload passes straight to the standard Windows Forms MessageBox, so the box has the
    /// system look rather than the skinned DevExpress dialog the real XtraMessageBox shows.
    /// </summary>
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text)
        {
            return MessageBox.Show(owner, text);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }

    public enum LabelAutoSizeMode { Default, None, Vertical }

    public enum ImageAlignToText { None, LeftTop }

    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
    }

    /// <summary>
    /// ImageOptions.Image, Appearance, SuperTip and ToolTip are only stored. The real SimpleButton
    /// draws the image and shows the tips, but this one shows plain text with no tip.
    /// </summary>
    public class SimpleButton : Button
    {
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public SuperToolTip SuperTip { get; set; }
        public string ToolTip { get; set; }
    }

    /// <summary>
    /// Sizes itself to its text once it has one (Default), keeps its size (None), or keeps its
    /// width and takes the height the word-wrapped text needs (Vertical).
    /// </summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public new BorderStyles BorderStyle { get; set; }
        public ImageAlignToText ImageAlignToText { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                if (value != LabelAutoSizeMode.Default)
                    AutoSize = false;
                FitHeight();
            }
        }

        private void FitHeight()
        {
            if (autoSizeMode != LabelAutoSizeMode.Vertical)
                return;
            int width = Math.Max(1, Width - Padding.Horizontal);
            int height = TextRenderer.MeasureText(Text, Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical;
            if (Height != height)
                Height = height;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (autoSizeMode == LabelAutoSizeMode.Default)
                AutoSize = true;
            base.OnTextChanged(e);
            FitHeight();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            FitHeight();
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            FitHeight();
        }

        /// <summary>
        /// Draws the text clipped to the padded area, as on Windows: Mono's Label leaves out a
        /// line that does not fit whole.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle area = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            TextRenderer.DrawText(e.Graphics, Text, Font, area, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.WordBreak);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// BorderStyle hides Panel.BorderStyle and is only stored, so setting it changes no border,
        /// unlike the real PanelControl.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// EditValue is the text; EditValueChanged follows TextChanged, and InvalidValue is raised
    /// when a Validating handler cancels.
    /// </summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.Owner = this;
        }

        internal virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get; }

        public new BorderStyles BorderStyle { get; set; }

        /// <summary>The error shown beside the editor (kept as given).</summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// The real editor keeps whatever object it is given, but this one stores text: setting 5
        /// gives back "5", and setting null gives back an empty string, as Convert.ToString turns a
        /// null object into one.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public event EventHandler EditValueChanged;

        public event InvalidValueExceptionEventHandler InvalidValue;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel)
                InvalidValue?.Invoke(this, new InvalidValueExceptionEventArgs());
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Both;
        }

        internal override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemMemoEdit();
        }

        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        /// <summary>Raised when the user (not code) changes the text.</summary>
        public new event EventHandler Modified;

        protected override void OnModifiedChanged(EventArgs e)
        {
            base.OnModifiedChanged(e);
            if (base.Modified)
                Modified?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Dropping the box down shows Properties.PopupControl below it instead of a list.
    /// </summary>
    public class PopupContainerEdit : ComboBox
    {
        private ToolStripDropDown popup;

        public PopupContainerEdit()
        {
            Properties = new RepositoryItemPopupContainerEdit { Owner = this };
            DropDownHeight = 1;
        }

        public RepositoryItemPopupContainerEdit Properties { get; }

        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        /// <summary>
        /// MenuManager is only stored. The real editor takes its context menu from it.
        /// </summary>
        public Component MenuManager { get; set; }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke((MethodInvoker)ShowPopup);
        }

        private void ShowPopup()
        {
            DroppedDown = false;
            PopupContainerControl content = Properties.PopupControl;
            if (content == null)
                return;
            if (popup == null)
            {
                popup = new ToolStripDropDown { Padding = Padding.Empty, Font = Font };
                content.Location = Point.Empty;
                content.Visible = true;
                popup.Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size, Margin = Padding.Empty, Padding = Padding.Empty });
            }
            popup.Show(this, new Point(0, Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && popup != null)
                popup.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Holds the controls a PopupContainerEdit drops down; hidden until then.
    /// </summary>
    public class PopupContainerControl : Panel, ISupportInitialize
    {
        public PopupContainerControl()
        {
            Visible = false;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Properties.Items are the combo's own items; EditValue is the text.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        public RepositoryItemComboBox Properties { get; }

        public void ShowPopup()
        {
            DroppedDown = true;
        }

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            base.OnFormat(e);
            e.Value = Properties.GetItemText(e.ListItem, Convert.ToString(e.Value));
            if (customDisplayText != null)
            {
                var args = new CustomDisplayTextEventArgs(e.ListItem, Convert.ToString(e.Value));
                customDisplayText(this, args);
                e.Value = args.DisplayText;
            }
        }

        private CustomDisplayTextEventHandler customDisplayText;

        /// <summary>Gives the text shown for a value (the list is formatted while a handler is attached).</summary>
        public event CustomDisplayTextEventHandler CustomDisplayText
        {
            add { customDisplayText += value; FormattingEnabled = true; }
            remove { customDisplayText -= value; }
        }

        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public string ErrorText { get; set; }

        public event EventHandler EditValueChanged;

        public event EventHandler Popup;

        public event InvalidValueExceptionEventHandler InvalidValue;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            Popup?.Invoke(this, e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel)
                InvalidValue?.Invoke(this, new InvalidValueExceptionEventArgs());
        }
    }

    /// <summary>
    /// Properties.Caption is the box's text; EditValue is the checked state.
    /// </summary>
    public class CheckEdit : CheckBox
    {
        /// <summary>
        /// ShowToolTips and SuperTip are only stored, so no tool tip appears, unlike the real
        /// CheckEdit.
        /// </summary>
        public bool ShowToolTips { get; set; } = true;

        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit { Owner = this };
        }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }

        public SuperToolTip SuperTip { get; set; }
    }

    /// <summary>
    /// EditValue is the image shown.
    /// </summary>
    public class PictureEdit : PictureBox
    {
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();

        public object EditValue
        {
            get { return Image; }
            set { Image = value as Image; }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, HotFlat }

    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    public class InvalidValueExceptionEventArgs : EventArgs
    {
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class DXErrorProvider : ErrorProvider
    {
        public DXErrorProvider(IContainer container) : base(container)
        {
        }
    }
}
