// Stand-in for the DevExpress UI library (not served here): DevExpress checked combo box editor settings (no editor made from them here; its popup events are declared for the handlers wired to them).
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit
    {
        public bool SelectAllItemVisible { get; set; } = true;

        public event CancelEventHandler QueryPopUp;
        public event EventHandler Popup;
    }
}
