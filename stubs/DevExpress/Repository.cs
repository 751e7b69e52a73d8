// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors.Repository editor settings, applied to the editor that owns them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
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
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public bool ValidateOnEnterKey { get; set; }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private bool wordWrap = true;

        public Padding Padding { get; set; }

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

        public ComboBox.ObjectCollection Items => ((ComboBox)Owner).Items;
        public bool AutoComplete { get; set; } = true;
        public bool ImmediatePopup { get; set; }
        public FormatInfo EditFormat { get; } = new FormatInfo();
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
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
