using DevExpress.XtraEditors;
using DORLATIX.Maps;

namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// A dialog that edits a <see cref="Table"/>.
    /// </summary>
    public partial class FormTableEdit : XtraForm
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FormTableEdit"/>.
        /// </summary>
        public FormTableEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets whether the cancel button is shown.
        /// </summary>
        public bool ShowCancel
        {
            get { return simpleButtonCancel.Visible; }
            // Only visibility changes. The button remains the form's CancelButton either way.
            set { simpleButtonCancel.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="Table"/> being edited.
        /// </summary>
        public Table Table
        {
            // Reads and writes go straight to the embedded editor; this form holds no table of its
            // own.
            get { return tableEdit1.Table; }
            set { tableEdit1.Table = value; }
        }
    }
}
