// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors.Repository editor settings, applied to the editor that owns them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Where an editor owns the item, some settings act on that Windows Forms control and the rest
    /// are only stored, whereas DevExpress repository items keep their own values and apply them to
    /// their editors.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;

        /// <summary>The editor these settings belong to; null for a shared item.</summary>
        internal Control Owner;

        public string Name { get; set; }

        public bool AutoHeight { get; set; } = true;

        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                if (Owner is TextBoxBase textBox)
                    textBox.ReadOnly = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public event System.EventHandler EditValueChanged;

        public event CancelEventHandler Validating;

        /// <summary>The editor a list cell is edited in with these settings; null leaves the cell uneditable.</summary>
        internal virtual Control CreateCellEditor()
        {
            return null;
        }

        /// <summary>Raises these settings' EditValueChanged and Validating for the editor, as the editor's own.</summary>
        internal void AttachCellEditor(Control editor)
        {
            editor.TextChanged += (s, e) => EditValueChanged?.Invoke(editor, e);
            editor.Validating += (s, e) => Validating?.Invoke(editor, e);
        }

        /// <summary>The editor a bar edit item shows for these settings; null shows it as a plain entry.</summary>
        internal virtual Control CreateBarEditor(DevExpress.XtraBars.BarEditItem item)
        {
            return null;
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        internal override Control CreateCellEditor()
        {
            return new TextEdit();
        }

        public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
        public bool ValidateOnEnterKey { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public string NullValuePrompt { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private bool wordWrap = true;

        public Padding Padding { get; set; }

        /// <summary>
        /// Unlike DevExpress, which stores this value, it lives only on the owning TextBox, so it
        /// throws when the item has no such owner.
        /// </summary>
        public ScrollBars ScrollBars
        {
            get { return ((TextBox)Owner).ScrollBars; }
            set { ((TextBox)Owner).ScrollBars = value; }
        }

        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                wordWrap = value;
                if (Owner is TextBox textBox)
                    textBox.WordWrap = value;
            }
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
    }

    public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
    {
        public PopupContainerControl PopupControl { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        internal RepositoryItemComboBox(ComboBox owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// These are the owning ComboBox's items, not a collection the settings keep apart as in
        /// DevExpress.
        /// </summary>
        public ComboBox.ObjectCollection Items => ((ComboBox)Owner).Items;

        private CustomItemDisplayTextEventHandler customItemDisplayText;

        /// <summary>Gives each list item's text (the list is formatted while a handler is attached).</summary>
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText
        {
            add { customItemDisplayText += value; ((ComboBox)Owner).FormattingEnabled = true; }
            remove { customItemDisplayText -= value; }
        }

        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event ConvertEditValueEventHandler FormatEditValue;

        public void BeginUpdate() => ((ComboBox)Owner).BeginUpdate();
        public void EndUpdate() => ((ComboBox)Owner).EndUpdate();

        internal string GetItemText(object item, string text)
        {
            if (customItemDisplayText == null)
                return text;
            var e = new CustomItemDisplayTextEventArgs { Item = item, Value = item, DisplayText = text };
            customItemDisplayText(this, e);
            return e.DisplayText;
        }
        public bool AutoComplete { get; set; } = true;
        public bool ImmediatePopup { get; set; }

        /// <summary>DisableTextEditor lets the user only pick from the list.</summary>
        public TextEditStyles TextEditStyle
        {
            get { return ((ComboBox)Owner).DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.DisableTextEditor : TextEditStyles.Standard; }
            // Both HideTextEditor and DisableTextEditor give a drop-down list, and HideTextEditor
            // then reads back as DisableTextEditor; DevExpress keeps the style set.
            set { ((ComboBox)Owner).DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
        public FormatInfo EditFormat { get; } = new FormatInfo();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public HorzAlignment GlyphAlignment { get; set; }
        private string caption;

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (Owner != null)
                    Owner.Text = value;
            }
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
    }
}
